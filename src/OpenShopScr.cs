using UnityEngine;

/// <summary>
/// Shop and building placement. Child 0 of the hero is the temporary building being placed.
/// </summary>
public class OpenShopScr : MonoBehaviour
{
    public GameObject ShopWindow;//Ссылка на обьект навигации
    public Vector2 CenterXY;//Координаты центра карты для создании пакетов
    public GameObject ConstructBt;//Кнопка создать построку(когда мы стоим перед постройкой)
    public GameObject ConstructOkBt;//Кнопка подтвердить постройку(когда наш обьект постройки отображаеться)
    public GameObject ConstructCancelBt;//Кнопка отменить постройку(когда наш обьект постройки отображаеться)

    public GameObject[] ConstructButtons;//Массив префабов кнопок постройки

    private bool isEnable;//Включен ли навигация
    private GameObject[] Windows;//Массив навигаций магазина
    private GameObject HeroObj;//ссылка на обьект героя
    private GameObject GeneralObj;//ссылка на обьект общих настроек

    private GeneralScr _GeneralScr;//Ссылка на скрипт общих настроек
    private BluetoothWritePackage WritePackage;//Класс для создания пакета данных, что бы отправить серверу
    private Vector3 ItemPos;//Вспомогательная переменная
    /// <summary>
    /// Item type actually built; it can differ from the hero's ConstructIndex.
    /// </summary>
    private int FakeConstructIndex;//подделывание, для ToRobot
    private int NumItems;//Номер текущего закрания в магазине, в массиве кнопок

    void Start()
    {
        HeroObj = GameObject.Find("Hero1Obj");
        GeneralObj = GameObject.Find("GeneralObj");
        WritePackage = new BluetoothWritePackage(10);
        // CenterXY is overwritten here, so its inspector value is not used.
        CenterXY = GeneralObj.GetComponent<GeneralScr>().CenterXY;
        _GeneralScr = GeneralObj.GetComponent<GeneralScr>();
    }

    //подтверждение создания построки
    public void ConstructOk()
    {
        if (_GeneralScr.isSound)
            EazyTools.SoundManager.SoundManager.PlaySound(_GeneralScr.Sounds[25], 1f, true);
        // While the placed block's _count is not 0, confirming does nothing past the click sound.
        if (HeroObj.transform.GetChild(0).GetComponent<PlacedBlock>()._count == 0)
        {
            FakeConstructIndex = HeroObj.GetComponent<HeroScr>().ConstructIndex;
            // With spell 14 bought, UniScrs.RandomChance(15) may swap the built item for type 2.
            if (_GeneralScr.SpellsArray[14] == 1 && UniScrs.RandomChance(15))
            {
                FakeConstructIndex = 2;
            }
            // Single player or the host creates the building itself; a client only sends a
            // request.
            if (!GeneralObj.GetComponent<GeneralScr>().isMultiplayer || GeneralObj.GetComponent<GeneralScr>().isServer)
                UniScrs.CreateObject(HeroObj.GetComponent<HeroScr>().ItemsToCreate[FakeConstructIndex], HeroObj.transform.GetChild(0).position, 0, false);//На сервере или без мультиплеера, создает обьект
                else//иначе посылает запрос на создание
            {
                // Packet is byte 4, item type, then x and y relative to CenterXY as ushort through
                // UShortIncreaseConflict with EndByte. Offsets outside 0..65535 do not survive the
                // ushort cast.
                ItemPos = SetCenterPosition(HeroObj.transform.GetChild(0).position);
                WritePackage.StartPackage();
                WritePackage.AddBytes((byte)4);
                WritePackage.AddBytes((byte)FakeConstructIndex);
                WritePackage.AddBytes(UniScrs.UShortIncreaseConflict((ushort)ItemPos.x, BluetoothWritePackage.EndByte));
                WritePackage.AddBytes(UniScrs.UShortIncreaseConflict((ushort)ItemPos.y, BluetoothWritePackage.EndByte));
                WritePackage.EndPackage();
                GeneralObj.GetComponent<GeneralScr>().GoogleSendMess(WritePackage.Array, true);
            }

            if (GeneralObj.GetComponent<GeneralScr>().isSound)
            {
                EazyTools.SoundManager.SoundManager.PlaySound(GeneralObj.GetComponent<GeneralScr>().Sounds[20]);
            }
            UniScrs.CreateObject(GeneralObj.GetComponent<GeneralScr>().ParticlesObj[0], HeroObj.transform.GetChild(0).position+new Vector3(-30,50), 0, false);


            // Stock is taken from ConstructIndex even when a different type was built.
            GeneralObj.GetComponent<GeneralScr>().BuyArray2[HeroObj.GetComponent<HeroScr>().ConstructIndex]--;//Отнять один экземпляр

            Destroy(HeroObj.transform.GetChild(0).gameObject);//удалить обьект временной постройки
            ConstructBt.SetActive(true);//Активировать для создания новой
            ConstructCancelBt.SetActive(false);//Деактивировать отмена изменения
            gameObject.SetActive(false);//деактивировать навигацию
        }

    }

    //отменить создание построки
    public void ConstructCancel()
    {
        if (_GeneralScr.isSound)
            EazyTools.SoundManager.SoundManager.PlaySound(_GeneralScr.Sounds[25], 1f, true);
        Destroy(HeroObj.transform.GetChild(0).gameObject);//удалить обьект временной постройки
        ConstructBt.SetActive(true);//Активировать для создания новой
        ConstructOkBt.SetActive(false);//Деактивировать подтверждение постройки
        gameObject.SetActive(false);//деактивировать навигацию
    }

    //Отобразить навигацию магазина 
    public void OpenShopWindow()
    {
        if (_GeneralScr.isSound)
            EazyTools.SoundManager.SoundManager.PlaySound(_GeneralScr.Sounds[25], 1f, true);
        // Remembers the state before every Windows-tagged object is hidden, so ShopWindow toggles.
        // FindGameObjectsWithTag only finds active objects.
        isEnable = ShopWindow.activeSelf;
        Windows = GameObject.FindGameObjectsWithTag("Windows");
        for (int i = 0; i < Windows.Length; i++)
        {
            Windows[i].SetActive(false);
        }
        ShopWindow.SetActive(!isEnable);
    }

    //Создания кнопки с информацией о создании построек в навигации, как это списки
    public void ConstructCreateButtons()
    {
        // Buttons are rebuilt only when the last OpenShopWindow opened the window, so this must
        // run after it.
        if (!isEnable)
        {
            //Удалить все кроме первых (который является обьектом переноски)
            if (ShopWindow.transform.GetChild(0).GetChild(0).childCount > 1)
            {
                // Destroy takes effect at frame end, so childCount and the i+1 indices stay fixed
                // during this loop.
                for (int i = 0; i < ShopWindow.transform.GetChild(0).GetChild(0).childCount - 1; i++)
                {
                    Destroy(ShopWindow.transform.GetChild(0).GetChild(0).GetChild(i + 1).gameObject);
                }
            }

            //создание кнопок по порядку если купили хотя бы один экземпляр и выравнивания их
            NumItems = 0;
            // Only the first three types are checked. Each one in stock gets a button at x=-327,
            // -127, 73 in order of creation.
            for (int i = 0; i < 3; i++)
            {
                if (GeneralObj.GetComponent<GeneralScr>().BuyArray2[i] > 0)
                {
                    GameObject bt = UniScrs.CreateObject(ConstructButtons[0], new Vector3(), 0, false);
                    bt.GetComponent<ConstrBtScr>().BuyIndex = i;
                    bt.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite =
                        HeroObj.GetComponent<HeroScr>().ItemsToCreate[i].GetComponent<SpriteRenderer>().sprite;
                    bt.transform.SetParent(ShopWindow.transform.GetChild(0).GetChild(0));
                    bt.GetComponent<RectTransform>().localPosition = new Vector3();
                    bt.GetComponent<RectTransform>().anchoredPosition = new Vector3(-327 + 200 * NumItems, -107);
                    bt.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);

                    NumItems++;

                }
            }
        }
    }

    //Установка позиции центра
    Vector3 SetCenterPosition(Vector3 pos)
    {
        // Drops z; GetCenterPosition turns such an offset back into a position.
        return pos - new Vector3(CenterXY.x, CenterXY.y);
    }
    //Получения позиции из центра
    Vector3 GetCenterPosition(ushort _x, ushort _y)
    {
        return new Vector3(_x, _y) + new Vector3(CenterXY.x, CenterXY.y);
    }
}
