/*
 * Shows the free coin amount once at start, read as the remote config integer freecoins with 100
 * as the fallback.
 */
using UnityEngine;
using BxAppConfig;

public class GUIFreeCoins : MonoBehaviour {
    //Public And Inspector Variables
    [SerializeField]
    private TextMesh _textCoin;
	void Start () {
        _textCoin.text = BxAppConfigServer.instance.GetInt("freecoins", 100).ToString();	
	}
	
	void Update () {
	
	}
}
