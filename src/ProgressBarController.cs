/*
 * Shows progress in opened elements as a slider that moves from minValue to maxValue in equal
 * steps per element. incValue spawns a particle that travels from this object to the slider thumb,
 * and once the particle's lifetime has passed, Update sets the slider to the new count.
 */
using UnityEngine;

public class ProgressBarController : MonoBehaviour {
    [SerializeField]
    GameObject ParticleProgress;

    [SerializeField]
    float minValue = 0.04f;
    [SerializeField]
    float maxValue = 0.98f;

    UISlider progressBar;
    float timer;
    
    bool filling = false;
    float deltaValue;
    float summValue;

	[SerializeField]
	float fillingTime;

    void Awake()
    {
        progressBar = FindObjectOfType(typeof(UISlider)) as UISlider;
        progressBar.value = minValue;
        // Example: (0.98 - 0.04) / 47 elements gives a step of 0.02, so 10 opened elements put the
        // slider at 0.24.
        deltaValue = (maxValue - minValue) / AlchemyPlayer.Instance.elementLevelCount;
        progressBar.value = minValue + AlchemyPlayer.Instance.elementOpen*deltaValue;
    }

	void Update()
	{
        if (filling)
        {
            if (fillingTime >= timer)
            {
                timer += Time.deltaTime;
            }
            else
            {
                timer = 0;
                filling = false;
                progressBar.value = minValue + AlchemyPlayer.Instance.elementOpen * deltaValue;
            }
        }
	}

	public void incValue()
	{
        Vector3 sliderPos = progressBar.thumb.gameObject.transform.position;
        GameObject obj = Instantiate(ParticleProgress, transform.position - Vector3.forward, ParticleProgress.transform.rotation) as GameObject;
		float deltaS = sliderPos.x - transform.position.x;
		// Lifetime is distance over speed, so the particle dies as it reaches the thumb's x.
		// fillingTime is overwritten here before Update ever reads it.
		float lifetime = deltaS / obj.particleSystem.startSpeed;
		obj.particleSystem.startLifetime = lifetime;
		fillingTime = lifetime;
        timer = 0;
        filling = true;
    }

   

}
