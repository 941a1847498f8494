using UnityEngine;

/// <summary>
/// Shifts a UI element so a layout designed for a 5:3 screen fits the current aspect ratio.
/// </summary>
public class ScriptReposicionamiento : MonoBehaviour {

    [SerializeField] float PosicionEn800;
    float SizeX;
    float SizeY;
    float RatioStandart = 1.666f;
    float RatioActual;
    float posX;
    float posY;
    float NewPosX;
    float NewPosY;
    float NewPosYRegladeTres;
    float DiferenciaY;
	// Use this for initialization
	void Start () {
        SizeX = Screen.width;
        SizeY = Screen.height;

        Debug.Log("Test SizeX: "+SizeX);
        Debug.Log("Test SizeY: " + SizeY);

        RatioActual = SizeX / SizeY;

        Debug.Log("Test RatioActual: "+RatioActual);

        posX = transform.localPosition.x;
        posY = transform.localPosition.y;
        // Si el ratio actual de pantalla es mas chico que 1.666(1.666=5/3) quiere decir que es mas alto que lo Standar que tvengo que hacer:
        // es Deducir cual sera la posicion equivalente para un standarbackground y mover hacia abajo todo el listado de botones
        // para ello calculo la siguente Regla de Tres: Actual es a Standar1 como posY de Standar 2 es a NewPosY1
        // luego calculo para ese pocicionamiento Standar 2 con mi ratio actual las posiciones reales
        if (RatioActual < RatioStandart)
        {
            // For example, with a ratio of 1.5 and posY 100, the scaled Y is 1.5*100/1.666, about
            // 90. The difference is 10, so the new Y is about 110.
            NewPosYRegladeTres = RatioActual * posY / RatioStandart;
            DiferenciaY = posY - NewPosYRegladeTres;
            NewPosY = DiferenciaY + posY;
            transform.localPosition = new Vector3(transform.localPosition.x, NewPosY, transform.localPosition.z);
        }else if (RatioActual > RatioStandart)
        {                                                                                                                             
            // On wider screens X is scaled by the ratio. For example, with a ratio of 1.777 and
            // posX 100, the new X is about 106.7.
            NewPosX = (RatioActual * posX) / RatioStandart;
            transform.localPosition = new Vector3(NewPosX, transform.localPosition.y, transform.localPosition.z);
        }
       
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void Debuguear()
    {
        
    }
}
