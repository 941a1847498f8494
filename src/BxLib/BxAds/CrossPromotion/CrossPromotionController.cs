using UnityEngine;

namespace BxLib.BxAds.CrossPromotion
{
    /// <summary>
    /// Cross-promotion in bubble mode: a touch and release on the background closes every bubble
    /// and leaves bubble mode.
    /// </summary>
    public class CrossPromotionController : MonoBehaviour
    {
        [SerializeField]
        GameObject _infoPanel;

        bool _backgroundTouched;

        public void OnBackgroundTouch()
        {
            _backgroundTouched = true;
        }

        public void OnBackgroundRelease()
        {
            if (!_backgroundTouched)
            {
                return;
            }
            _backgroundTouched = false;
            foreach (BubbleController bubble in GetComponentsInChildren<BubbleController>())
            {
                CloseBubble(bubble);
            }
            CrossPromotionManager.GetInstance().isInBubbleMode = false;
        }

        public void InfoPanelActive(bool value)
        {
            _infoPanel.SetActive(value);
        }

        /// <summary>
        /// Closing the last open bubble leaves bubble mode.
        /// </summary>
        public void CloseBubble(BubbleController bubble)
        {
            if (bubble != null)
            {
                bubble.gameObject.SetActive(false);
            }
            if (GetComponentsInChildren<BubbleController>().Length == 0)
            {
                CrossPromotionManager.GetInstance().isInBubbleMode = false;
            }
        }
    }
}
