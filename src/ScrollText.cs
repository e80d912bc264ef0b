using UnityEngine;
using System.Collections;

// скриптовое сопровождение скролинга сообщения в подменю настроек об ограничении доступа к игре
// состоит из одинаковых сообщений на разных языках
public class ScrollText : MonoBehaviour 
{
	// позиция сообщения в размещении вверху
	[SerializeField]
	private float topPosition;
	// ссылка на сообщение
	[SerializeField]
	private UILabel label;
	// позиция сообщения в размещении внизу
	[SerializeField]
	private float bottomPosition = 610.0f;
	
	// быстрота перелистывания
	[SerializeField]
	private float scrollTime = 6.1f;
	
	// при активации 
	void OnEnable()
	{
		// Started by name so that OnDisable can stop it by the same name.
		StartCoroutine("Scroll");// запист прокрутки сообщения
	}// end OnEnable

	// при деактивации
	void OnDisable()
	{
		StopCoroutine("Scroll");// остановка прокрутки сообщения
	}// end OnDisable

	// метод циклической прокрутки сообщения
	IEnumerator Scroll()
	{
		if(null != label)// если ссылка не осталась пустой
		{
			bool up = true;// сообщение сверху
			float t = 0;// таймер анимации
			// Top is up by topPosition and bottom is down by bottomPosition; both are local
			// offsets.
			Vector3 start = Vector3.up * topPosition;// старт увартюры анимации
			Vector3 end = Vector3.down * bottomPosition;// конец увартюры анимации
			label.transform.localPosition = end;// перемещение сообщения в позицию внизу
			
			// Shows the label at the bottom for 1.5 s before the first scroll.
			yield return new WaitForSeconds(1.5f);// ждем какое то время
			
			while(true)// бесконечный цикл анимации
			{
				t += Time.deltaTime;// время нарастает
				if(t <= scrollTime)// если не вышли за определенное время анимации
				{
					// Lerps from end to start. The first pass runs bottom to top, and each swap
					// reverses it.
					label.transform.localPosition = Vector3.Lerp(end, start, t / scrollTime);// линейная анимация скроллинга
				}
				else
				{
					t = 0;// сбрасываем таймер анимации
					up = !up;// меняем состояние сообщение
					// The endpoints swap so the next pass runs in the opposite direction.
					start = up ? (Vector3.up * topPosition) : (Vector3.down * bottomPosition);// старт
					end = up ? (Vector3.down * bottomPosition) : (Vector3.up * topPosition);// смена позиции старта
					// Pauses 3 s at each end before the next pass.
					yield return new WaitForSeconds(3);// ждем в течении этого времени
				}// конец линейная анимация скроллинга
				
				yield return null;// ждем какое то время
			}// конец бесконечный цикл анимации
		}// конец если ссылка не осталась пустой
	}// end Scroll 
}// end ScrollText
