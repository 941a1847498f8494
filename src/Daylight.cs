using System;
using UnityEngine;

public class Daylight : MonoBehaviour 
{
	[SerializeField]
	private float					m_hour;                     //hora actual
	private float					m_hoursElapsed;             //horas que han pasado en formato 24h
	private float					m_realSecondsPerHour;       //Segundos por cada hora
	[Range(0f, 1f)]
	[SerializeField]
	private float					m_speed;                    //La velocidad del movimiento del sol
	[SerializeField]
	private Vector3					m_orbitAxis;                //Eje de rotación del sol
	[SerializeField]
	private Light					m_sun;                      //La luz que ilumina el mundo
	[SerializeField]
	private Light					m_moon;                     //Una luz direccional a modo de luna
	[SerializeField]
	private AnimationCurve			m_lightIntensity;           //Animación de la intensidad de la luz a lo largo de la hora (0->24)
	[SerializeField]
	private Color					m_dayAmbientLight;          //Luz de ambiente en horario diurno
	[SerializeField]
	private Color					m_nightAmbientLight;        //Luz de ambiente en horario nocturno
	[SerializeField]
	private Color					m_dayFog;                   //Color de la niebla en horario diurno
	[SerializeField]
	private Color					m_nightFog;                 //Color de la niebla en horario nocturno
	[SerializeField]
	private Material				m_skybox;                   //El skybox

	private float					m_elapsedSunPhase;          //Duración de la fase del sol (Amanecer / Anochecer)
	private float					m_elapsedMoonPhase;         //Duración de la fase de la luna
	private float					m_initialSunIntensity;      //Intensidad inicial de la luz del sol

	public float hour
	{
		get{return m_hour;}
		set{m_hour = value;}
	}

    //Horas elapsed, desde el inicio del juego
	public float hoursElapsedTotal
	{
		get{return m_hoursElapsed;}
	}

	//Días elapsed, desde el inicio del juego
    public float days
    {
        get { return m_hoursElapsed / 24f; }
    }

    //Segundos por cada hora
	public float realSecondsPerHour
	{
		get{return m_realSecondsPerHour;}
	}

	void Start()
	{
		m_initialSunIntensity = m_sun.intensity;
	}

	void Update()
	{
		// m_speed is in game hours per real second; negative values run the clock backwards,
		// handled by the wrap below.
		float deltaLoop = Time.deltaTime * m_speed;
		m_hour += deltaLoop;
		m_hoursElapsed += deltaLoop;

		while(m_hour > 24f) m_hour -= 24f;
		while(m_hour < 0f) m_hour += 24f;

		// With m_speed 0 this gives infinity instead of throwing.
		m_realSecondsPerHour = 1f / m_speed;

		// Hour 0 maps to 180°, hour 12 to 360°, one full turn per 24 hours.
		transform.eulerAngles = m_orbitAxis * InterpolateOrbit(m_hour);

		m_sun.intensity = InterpolateSunIntensity(m_hour);

		// Blend is 0 at the starting sun intensity and 1 when the sun is dark; the ratio can
		// exceed 1 if the curve goes above 1, hence the clamp.
		m_skybox.SetFloat("_Blend", 1 - Mathf.Clamp01(InterpolateSkyboxBlending(m_sun.intensity)));

		RenderSettings.ambientLight = InterpolateAmbientLight(m_sun.intensity);
        RenderSettings.fogColor = InterpolateFogColor(m_sun.intensity);

        // Night window is 22.40 to 5.30 in decimal hours, so 5.30 means 5h18m, not 5:30. The
        // result is pushed into the global config every frame.
        if (m_hour <= 5.30f || m_hour >= 22.40f)
        {
            Configuration.Instance.setNightMode(true);
        }
        else 
        {
            Configuration.Instance.setNightMode(false);
        }
	}

	Color InterpolateAmbientLight(float sunIntensity)
	{
		return Color.Lerp(m_dayAmbientLight, m_nightAmbientLight, 1 - InterpolateSkyboxBlending(sunIntensity));
	}

	Color InterpolateFogColor(float sunIntensity)
	{
		return Color.Lerp(m_dayFog, m_nightFog, 1 - InterpolateSkyboxBlending(sunIntensity));
	}

	float InterpolateSkyboxBlending(float sunIntensity)
	{
		// Divides by the intensity captured in Start; a sun starting at 0 gives NaN or infinity.
		return sunIntensity / m_initialSunIntensity;
	}

	float InterpolateOrbit(float hour)
	{
		return (hour/24f)*360f + 180f;
	}

	float InterpolateSunIntensity(float hour)
	{
		return m_initialSunIntensity * m_lightIntensity.Evaluate(hour);
	}
}
