using UnityEngine;

/// <summary>
/// Call BoomDamage once per explosion. The camera shake and sound play on every call, even when
/// nothing is in range.
/// </summary>
public class EnemyBoomScr : MonoBehaviour
{
    public float Dmg = 20;//Урон от взрыва
    public float DmgPower = 12;//Сила урона нанесенного взрывом
    /// <summary>
    /// This is compared with the UniScrs.SqrtDistance2 result, so it uses that function's scale
    /// rather than a plain radius.
    /// </summary>
    public float SqrtDistance = 9.0f*10000;//Радиус взрыва
    public int NumOfSound = 9;//Номер звука взрыва
    public float ShakePower = 10;//Сила сотрясения

    private GeneralScr _GeneralScr;//Скрипт общих настроек игры
    private HeroScr _HeroScr;//Скрипт главного героя
    private float dist;//Вспомогательная переменная

    // Use this for initialization
    void Start()
	{
		_GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
	}

    // Нанести урон игроку
    public void BoomDamage()
    {
        //Поиск всех построек и герова в радиусе взрыва
        //и Нанесение им урона
        for (int i = 0; i < _GeneralScr.FindedItems.Length; i++)
        {
            //Проверка расстояния обьекта от взрыва
            dist = UniScrs.SqrtDistance2(transform.position, _GeneralScr.FindedItems[i].transform.position);
            if (dist <= SqrtDistance)
            {
                //Установка наносящему урон обьекту красного цвета и нанесение урона
                _GeneralScr.FindedItems[i].GetComponent<ItemScr>().ZombieHit();
                // Damage falls off linearly and rounds up, never below 1. With Dmg 20, half the
                // range gives ceil(0.5*20)=10 and the edge gives 1.
                _GeneralScr.FindedItems[i].GetComponent<ItemScr>().Hp -= Mathf.Max(Mathf.Ceil((1 - (dist / SqrtDistance)) * Dmg), 1);
            }
		}

		//Проверка растояния от взрыва до героя
        dist = UniScrs.SqrtDistance2(transform.position, _GeneralScr.HeroObj.transform.position);
        // The same falloff applies to the hero, plus a knockback away from the blast scaled by
        // DmgPower.
        if (dist <= SqrtDistance)
        {
			//Придания герою отлетания от Бума
            _GeneralScr.HeroObj.GetComponent<HeroScr>().DmgPowerGet += (_GeneralScr.HeroObj.transform.position -
                                                                       transform.position).normalized * DmgPower;

            //Установка герою красного цвета и нанесение урона
            _GeneralScr.HeroObj.GetComponent<HeroScr>().ZombieHit();
			
			//Нанесение урона
            _GeneralScr.HeroObj.GetComponent<HeroScr>().Hp -=
                Mathf.Max(Mathf.Ceil((1 - (dist / SqrtDistance)) * Dmg), 1);
        }
		
		//Сотресение экрана
        GameObject.Find("Main Camera").GetComponent<CameraMove>().Shake(ShakePower);
		
		
		//Проиграть звук взрыва если включен
        if (_GeneralScr.isSound)
        {
            EazyTools.SoundManager.SoundManager.PlaySound(_GeneralScr.Sounds[NumOfSound]);
        }
    }

}
