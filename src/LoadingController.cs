using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the workshop scene that Configuration names in the background and hands its progress to
/// the loading bar; the scene opens once the bar reads 100 %.
/// </summary>
public class LoadingController : MonoBehaviour
{
	[SerializeField]
	private LoadingBar _loadingBar;

	IEnumerator Start()
	{
		AsyncOperation loading = Application.LoadLevelAsync(Configuration.Instance.GetSceneWorkShopString());
		loading.allowSceneActivation = false;

		// Held back at 0.9 until activation is allowed, as the engine does.
		while (loading.progress < 0.9f)
		{
			_loadingBar.updateProgress(loading.progress);
			yield return null;
		}

		_loadingBar.updateProgress(1f);
		yield return null;
		loading.allowSceneActivation = true;
	}
}
