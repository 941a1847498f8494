using UnityEngine;

namespace BxLib.BxAds.CrossPromotion
{
    /// <summary>
    /// Marks one cross-promotion bubble, which CrossPromotionController closes.
    /// </summary>
    public class BubbleController : MonoBehaviour
    {
    }
}
