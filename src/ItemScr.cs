using UnityEngine;

public class ItemScr : MonoBehaviour {

    public float Hp;//Здоровье постройки,обновляеться сервером кроме нулевой постройки, т.е. клиенты изменяют сервер, а сервер рассылает всем
    public byte TypeItem = 1;//тип обьекта
    public float MaxHp = 100;//Максимальное здоровье постройки
    public Sprite[] DamageSprites;//Массив спрайтов которые отображают повреждения
    private SpriteRenderer SprRend;//Ссылка на SpriteRenderer
    private GameObject General;//Ссылка на скрипт General
    private Sprite GetSprite;//Вспомогательная переменная
    private bool isMig;//Стоит ли сейчас эффект миграни

	// Use this for initialization
	void Start () {
        // This overwrites any Hp set before Start with MaxHp.
        Hp = MaxHp;
        SprRend = GetComponent<SpriteRenderer>();
        General = GameObject.Find("GeneralObj");

    }
	
	// Update is called once per frame
	void Update () { 
	// At Hp 0 or below the building is destroyed the same frame, with sound 19 and a particle
	// offset by (-30,50).
	if(Hp<=0)
	{
	    //При смерти
	    if (General.GetComponent<GeneralScr>().isSound)
	    {
	        EazyTools.SoundManager.SoundManager.PlaySound(General.GetComponent<GeneralScr>().Sounds[19]);
	    }
	    UniScrs.CreateObject(General.GetComponent<GeneralScr>().ParticlesObj[0],transform.position + new Vector3(-30,50),0,false);
        Destroy(gameObject);
	}
	else
	{
	    //Для обьекта взаимодейстия, устанавливающий спрайт взависимости от повреждения
	    if(DamageSprites.Length > 0){
		    GetSprite = UniScrs.GetSpriteByValue(DamageSprites,Hp,MaxHp);
		    // The sprite is assigned only when the chosen one changes.
		    if(SprRend.sprite != GetSprite)
			    SprRend.sprite = GetSprite;
		}
	}
	}
	
	//Установка покраснения, нужно вызвать когда объект получает урон
	public void ZombieHit()
	{
		GetComponent<SpriteRenderer>().color = new Color(1,0.2f,0.2f,1);
		isMig = true;
		// Each hit schedules its own ReturnColor 0.3 s later.
		Invoke("ReturnColor",0.3f);
	}
	private void ReturnColor()
	{
		isMig = false;
		GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
	}
}
