using UnityEngine;
using System.Collections;

// Скрипт описывает поведение окна передеал и их открыания или "невидимости"
public class OpenedConstruct : MonoBehaviour 
{
	// переменная для тестирования открытия обьекта
	public bool testExcecute = false;

	// название элемента, который открывается(окна)
	[SerializeField]
	private string AttachElemnt = null;
	// ссылка на обьект с эффектом появления рецепта
	[SerializeField]
	private GameObject ParticlesCreated;

	// Use this for initialization
	void Start () 
	{
		// Only a null name is skipped; an empty string still goes on to the lookups.
		if(null != AttachElemnt)
		{
			if(GetCreatedElement(AttachElemnt))// если открытый рецепт видим для данного окна открытия рецепта
			{
				// A newly opened element plays the reveal effect; others just set visibility
				// directly.
				StartCoroutine(CreatedNewElement());				
			}
			else// то осуществляем запуск правильного состояния окна
			{
				GetComponentInChildren<MeshRenderer>().enabled = AlchemyPlayer.Instance.ElementIsVisible(AttachElemnt);
			}
		}
	}// end Start
	
	// Update is called once per frame
	void Update () 
	{
		// Inspector toggle for a one-shot test; it resets itself so the effect runs once.
		if(testExcecute)// тестирование по активации эффекта нового рецепта
		{
			StartCoroutine(TestCreated());
			testExcecute = false;
		}
	}// end Update
	
	// метод проверяет виден ли открытый рецепт для данного окна
	bool GetCreatedElement(string NameElement)
	{
		// Linear scan by exact name over the list of newly opened elements.
		foreach(string elem in AlchemyPlayer.Instance.NewOpenedElement)// проход по всем видимым рецептам 
		{
			if(elem == NameElement)// сравнение по имени 
				return true;// true - Элемент видимый новый
		}
		return false;// false - Элемент не новый
	}// end GetCreatedElement
	
	// метод эффект появления нового элемента
	IEnumerator CreatedNewElement()
	{
		yield return new WaitForSeconds(1);// выждали перед выполнением
		
		if(null != ParticlesCreated)// если есть обвязка эффекта активации
		{
			// Direction from the parent's centre out through this object, so the object needs a
			// parent.
			Quaternion rotate = Quaternion.LookRotation((transform.position - transform.parent.position).normalized);// расчитываем матрицу поворота по центру планеты(понадобится для вычисления вращения через оси и углы)

			// согласно найденной матрице вычисляем вертикальное направление из центра объекта через вектор гравитации в гологического объекта наприсованного на деформированном куске планеты
			Vector3 up = 10 * (rotate * Vector3.down);
			Instantiate( ParticlesCreated , transform.position + up, rotate);// создаем объект эффекта
		}
		
		// The mesh is enabled half a second after the effect starts.
		yield return new WaitForSeconds(0.5f);// выждали перед выполнением
		// включаем сам объект гиологического рецепта
		GetComponentInChildren<MeshRenderer>().enabled = AlchemyPlayer.Instance.ElementIsVisible(AttachElemnt);
	}// end CreatedNewElement

	IEnumerator TestCreated()
	{
		yield return new WaitForSeconds(1);
		
		if(null != ParticlesCreated)
		{
			// The test assumes the planet centre is the world origin, not the parent.
			Quaternion rotate = Quaternion.LookRotation((transform.position - Vector3.zero).normalized);
			Debug.DrawRay(Vector3.zero, (transform.position - Vector3.zero).normalized * 1536, Color.red, 100);
			GameObject effect = Instantiate( ParticlesCreated , transform.position, rotate) as GameObject;
			effect.transform.parent = transform;
			effect.transform.localScale = Vector3.one;
			effect.transform.rotation = rotate;
		}
		
		yield return new WaitForSeconds(0.5f);
		GetComponentInChildren<MeshRenderer>().enabled = true;
	}// end TestCreated
}// end OpenedConstruct
