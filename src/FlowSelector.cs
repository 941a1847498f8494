/*
 * On Start, activates one of two scene objects based on a saved PlayerPrefs choice, and sets
 * shared material textures and two meshes for a seasonal mode read from BxAppConfigServer.
 */
using UnityEngine;

public class FlowSelector : MonoBehaviour {

	[SerializeField] GameObject Flow1;
	[SerializeField] GameObject Flow2;

	[SerializeField] Material[] materials;
	[SerializeField] Texture[] textures;

	[SerializeField] SkinnedMeshRenderer[] punkRenderer;
	[SerializeField] Mesh[] punkMesh;
	
	// Use this for initialization
	void Start () 
	{
		// With no saved "WorkShop" key the default value matches, so Flow1 is the path on a fresh
		// install.
		if(PlayerPrefs.GetString("WorkShop","SceneWorkShop") == "SceneWorkShop")
		{
			Flow1.SetActive(true);
			Flow2.SetActive(false);
		}else{
			Flow1.SetActive(false);
			Flow2.SetActive(true);
		}

        // Material k takes texture 2k+1 when the flag is 1 and texture 2k otherwise; for example,
        // materials[2] gets textures[5] or textures[4]. Any value other than 1 counts as off, and
        // the changes apply to every renderer sharing these materials.
        if (BxAppConfig.BxAppConfigServer.instance.GetInt("HalloweenEnabled", 0) == 1)
        {
            materials[0].mainTexture = textures[1];
            materials[1].mainTexture = textures[3];
            materials[2].mainTexture = textures[5];
            materials[3].mainTexture = textures[7];

            punkRenderer[0].sharedMesh = punkMesh[1];
            punkRenderer[1].sharedMesh = punkMesh[1];
        }
        else
        {
            materials[0].mainTexture = textures[0];
            materials[1].mainTexture = textures[2];
            materials[2].mainTexture = textures[4];
            materials[3].mainTexture = textures[6];

            punkRenderer[0].sharedMesh = punkMesh[0];
            punkRenderer[1].sharedMesh = punkMesh[0];
        }
	}
}
