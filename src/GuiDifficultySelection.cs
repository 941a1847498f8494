/*
 * Runs the difficulty selection screen. Start scales the object by the configured x and y factors,
 * and each Update reads touches and the Escape key. A press records the object hit from the camera
 * named "GUI Camera"; a release on that same object either returns to mode selection or stores the
 * chosen difficulty and, after 0.02 seconds, starts a race. The race opens the game scene directly
 * when input selection has already been shown; otherwise it opens the input selection scene first.
 */
using UnityEngine;

public class GuiDifficultySelection : MonoBehaviour
{
    #region Inspector Variables

        [SerializeField]
        LayerMask Layer;

        [SerializeField]
        [Header("Difficulty Buttons")]
        TextMesh
            RewardEasy;
        [SerializeField]
        TextMesh
            RewardNormal,
            RewardHard,
            RewardExtreme;

    #endregion

    #region Common Variables
        
        /// <summary>
        /// Object hit when the current press began; a release acts only if it hits this same
        /// object, and a press that hits nothing clears it.
        /// </summary>
        private GameObject _InitialSelection = null;

    #endregion

    #region View Routines

        private void Start()
        {
            // z stays 1, so only width and height follow the configured factors.
            transform.localScale = new Vector3( Configuration.Instance.getScaleXFactor(), Configuration.Instance.getScaleYFactor(), 1 );
        }

    #endregion

    #region Touch Events

        void Update()
        {
            leerTouch(); 
        }
        
        void OnPointerDown( Vector3 position )
        {
            _InitialSelection = null;
            foreach( Camera cam in Camera.allCameras )
            {
                if( cam.name == "GUI Camera" )
                {
                    Ray ray = cam.ScreenPointToRay( position );
                    RaycastHit hit = new RaycastHit();
                    // Rays reach 10 units and hit only the Layer mask; the release uses the same
                    // filter, so both ends are compared alike.
                    bool IsHit = Physics.Raycast(ray, out hit, 10, Layer);
                    
                    if( IsHit )
                    {
                        GameObject HittedObject = hit.transform.gameObject;
                        _InitialSelection = HittedObject;
                    }
                }
            }
        }
        
        void OnPointerUp( Vector3 position )
        {
            foreach( Camera cam in Camera.allCameras )
            {
                if( cam.name == "GUI Camera" )
                {
                    Ray ray = cam.ScreenPointToRay( position );
                    RaycastHit hit = new RaycastHit();
                    bool IsHit = Physics.Raycast( ray, out hit, 10, Layer );
                    
                    if( IsHit )
                    {
                        GameObject HittedObject = hit.transform.gameObject;
                        // Reference comparison: releasing over another button, or after pressing
                        // empty space, does nothing.
                        if( _InitialSelection == HittedObject )
                        {
                            switch( HittedObject.name )
                            {
                                case "btn_back":
                                    // Scene changes are delayed 0.02 seconds through Invoke by
                                    // method name, so goBack and goOneOnOne must keep these names.
                                    Invoke("goBack", 0.02f );
                                break;
                                case "btn_easy":
                                    // Each difficulty button stores its level before the shared
                                    // race routine runs, so the level is set before the scene
                                    // changes.
                                    Configuration.Instance.setRaceModeDifficult( eIALevel.Basic );
                                    Invoke("goOneOnOne", 0.02f );
                                break;
                                case "btn_normal":
                                    Configuration.Instance.setRaceModeDifficult( eIALevel.Medium );
                                    Invoke("goOneOnOne", 0.02f );
                                break;
                                case "btn_hard":
                                    Configuration.Instance.setRaceModeDifficult( eIALevel.Hard );
                                    Invoke("goOneOnOne", 0.02f );
                                break;
                                case "btn_extreme":
                                    Configuration.Instance.setRaceModeDifficult( eIALevel.Extreme );
                                    Invoke("goOneOnOne", 0.02f );
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        void OnPointer( Vector3 position )
        {
            foreach( Camera cam in Camera.allCameras )
            {
                if( cam.name == "GUI Camera" )
                {
                    Ray ray = cam.ScreenPointToRay( position );
                    RaycastHit hit = new RaycastHit();
                    bool IsHit = Physics.Raycast( ray, out hit, 10 );
                    
                    if( IsHit )
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Lee los toques realizados en la pantalla android.
        /// </summary>
        void leerTouch()
        {
            // Escape, which the Android back key also raises, leaves at once without the delay
            // used by the back button.
            if ( Input.GetKeyDown( KeyCode.Escape ) )
            {
                goBack();
            }

            foreach (Touch touch in Input.touches)
            {
                Vector3 position = Vector3.zero;
                position.x = touch.position.x;
                position.y = touch.position.y;
                // Each touch is handled on its own, so several fingers in one frame can each press
                // or release.
                if     (touch.phase == TouchPhase.Began)		{	OnPointerDown(position);	}
                else if(touch.phase == TouchPhase.Ended)		{	OnPointerUp(position); 		}
                else if(touch.phase == TouchPhase.Moved)	{	OnPointer(position); 		}
            }
        }

    #endregion

    #region Game Routine

        private void goOneOnOne()
        {
            // The mode is set to Race whichever difficulty was chosen.
            Configuration.Instance.setGameMode( eGameMode.Race );
            // The input selection screen comes first only when Configuration reports it has not
            // yet been shown.
            if( Configuration.Instance.getInputSelectionShowed() )
            {
                Application.LoadLevel( "SceneInGame" );
            }
            else
            {
                Application.LoadLevel( "SceneInputSelection" );
            }
        }

        void goBack()
        {
            Application.LoadLevel( "SceneModeSelection" );
        }

    #endregion
}
