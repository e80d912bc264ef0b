using UnityEngine;

// Контроллер поведения планет
public class PlanetControl : MonoBehaviour {

	// Название планеты
	[SerializeField]
	private string PlanetName = "default";
	[SerializeField]
	private float ClampRotate = 45; // Предельный угол вращения через оси

	// вращение через оси соответственно X и Y
	// внутренние перменные - показатели углового вращения
	private float x = 10.0f;
	private float y = -25.0f;

	// Use this for initialization
	void Start () 
	{
		// Радномно вычисли знак и скорость вращения по координатам
		x = Random.Range(-10, 10);
		y = Random.Range(-25, 25);

		CalculateXY (ClampRotate); // Функция вычесляет пропорциональность съезда

	}// end Start

	// выствление скоростей во вне
	public void SetRotatePropities(float x, float y)
	{
		this.x = x;
		this.y = y;
		CalculateXY (ClampRotate); // вычисляем опорцональность повторно после установки новых параметров сторонним пользователем

	}// end SetRotatePropities

	/// <summary>
	/// Calculates the XY rotaty propirties
	/// </summary>
	// Расчет угла вращения по скоростям вращения вдоль осей
	// дабы не допустить выход угла за пределы области вращения дополнительный метод
	void CalculateXY(float clamp)
	{
		// If both are zero, the planet stays still, and the division below is skipped.
		if(x != 0 || y != 0)
		{
			float signX = x > 0 ? 1 : -1;
			float signY = y > 0 ? 1 : -1;
			x = Mathf.Abs(x);
			y = Mathf.Abs(y);
			float relation = 1;
			// Исходя из известной по скоростям пропорциональности происходит перерасчет скоростей исходя из пропорции сдвига угла вращения
			if(x > y)
			{
				relation = y / x;
				x = clamp * signX;
				y = clamp * relation * signY;
			}
			else
			{
				relation = x / y;
				x = clamp * relation * signX;
				y = clamp * signY;
			}
		}
	}// end CalculateXY

	/// <summary>
	/// Late update.
	/// </summary>
	void LateUpdate () 
	{
		// World space, so the spin direction does not depend on the planet's current tilt.
		transform.Rotate (x * Time.deltaTime, y * Time.deltaTime, 0 ,Space.World);// Вращение планеты с учетом скоростей на всех осеях

	}// end Update

	/// <summary>
	/// Gets the name of the planet.
	/// </summary>
	/// <value>The name of the planet.</value>
	public string planetName 
	{
		get
		{
			return PlanetName;
		}
	} // end planetName
}
