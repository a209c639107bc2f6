using UnityEngine;
using TMPro;

/// <summary>
/// Counts the number in Text up from 0 to TargetNumber after FirstStartTime, rewriting this
/// object's TextMeshProUGUI on each tick.
/// </summary>
public class CounterScr : MonoBehaviour
{
    public float TargetNumber = 100;//Целевое значения чисел, которое нужно набрать
    public float CurrentNumber = 0;//Текущее значение чисел

    public float FirstStartTime = 1.0f;//Задержка перед началом счета
    public float MaxTime = 3.0f;//Максимальное время подсчета
    
    private float DeltaTime = 0.1f;//Через сколько секунд добавлять новые числа
    /// <summary>
    /// Start sets this to TargetNumber/(MaxTime/DeltaTime), so 100/(3/0.1) gives about 3.33 per
    /// tick over about 30 ticks. With MaxTime 0 the first tick jumps straight to TargetNumber.
    /// </summary>
    private float IncreaseNumber = 1;//На сколько будет увеличиваться счетчик

    public string Text = "%N%N";//Текст, которое нужно сменить

    public bool IsLang;//Ли нужна локализация
    private GeneralScr _GeneralScr;//Скрипт общих настроек игры
    public int LangIndex;//Индекс текста
    private string Text2 = string.Empty;//Локализированная строка

    // Use this for initialization
    void Start () {
	    //установка локализированной строки
		if(IsLang)
		{
			_GeneralScr = GameObject.Find("GeneralObj").GetComponent<GeneralScr>();
			Text2 = _GeneralScr.language.GetSetting(_GeneralScr.lang_os,"val"+LangIndex);
		}
	
		//установка текста с заменнымо %N%N на 0
		if(IsLang)
		{
			GetComponent<TextMeshProUGUI>().text = Text.Replace("%N%N","0").Replace("lang",Text2);
		}
		else
		{
			GetComponent<TextMeshProUGUI>().text = Text.Replace("%N%N","0");
		}
		
		//Расчитываем на сколько нужно увеличивать
		IncreaseNumber = TargetNumber/(MaxTime/DeltaTime);
		//запуск TimeTick через FirstStartTime секунд
        Invoke("TimeTick",FirstStartTime);
	}
	
	/// <summary>
	/// Reschedules itself every DeltaTime. The last step is clamped, so the shown value, truncated
	/// to int, never passes TargetNumber.
	/// </summary>
	void TimeTick()
    {
		//Увеличиваем CurrentNumber на IncreaseNumber
        CurrentNumber += IncreaseNumber;
		
		//если CurrentNumber меньше целевого 
        if(CurrentNumber < TargetNumber)
		{
			//запуск TimeTick через DeltaTime секунд
            Invoke("TimeTick",DeltaTime);
        }
		else
		{
			//установка CurrentNumber равным TargetNumber
            CurrentNumber = TargetNumber;
        }
		
		//Установка значения текста заменнымо %N%N на значение CurrentNumber
		if(IsLang)
		{
			GetComponent<TextMeshProUGUI>().text = Text.Replace("%N%N",((int)CurrentNumber).ToString()).Replace("lang",Text2);
		}
		else
		{
			GetComponent<TextMeshProUGUI>().text = Text.Replace("%N%N",((int)CurrentNumber).ToString());
		}
    }
}
