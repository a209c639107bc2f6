using UnityEngine;

public class MoneyFlyScr : MonoBehaviour {

    public float Speed = 3;//Скорость полета денег
    public float LifeTime = 1;//Время жизни денегебо после создания самоудаляется

    private Transform _transform;//Кеширует компонент трансформации

	// Use this for initialization
	void Start () {//При cтарте запустить метод Destroy через LifeTime секунд
        // Destroyed LifeTime seconds after Start.
        Invoke("Destroy", LifeTime);
	    _transform = transform;
    }
    private void Destroy()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Moves Speed units per frame, not per second, so the rise speed follows the frame rate.
    /// </summary>
    void Update()
    {
	    //Лететь вверх со скоростью Speed
        _transform.position += new Vector3(0,Speed,0);
    }

}
