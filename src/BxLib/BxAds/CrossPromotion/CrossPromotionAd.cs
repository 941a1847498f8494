using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;

namespace BxLib.BxAds.CrossPromotion
{
    /// <summary>
    /// One cross-promotion ad: the store url it opens and the image it shows. The ad is available
    /// once its image has downloaded.
    /// </summary>
    public class CrossPromotionAd
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public readonly string url;
        public readonly string imageUrl;
        byte[] _image;

        public CrossPromotionAd(string url, string imageUrl)
        {
            this.url = url;
            this.imageUrl = imageUrl;
        }

        /// <summary>
        /// Downloads the image over the frames it takes, then calls back whether it worked or not.
        /// </summary>
        public IEnumerator DownloadImage(Action callback)
        {
            Task<byte[]> download;
            try
            {
                download = s_client.GetByteArrayAsync(imageUrl);
            }
            catch (Exception)
            {
                download = null;
            }
            while (download != null && !download.IsCompleted)
            {
                yield return null;
            }
            if (download != null && download.Status == TaskStatus.RanToCompletion)
            {
                _image = download.Result;
            }
            if (callback != null)
            {
                callback();
            }
        }

        public bool IsAvailable()
        {
            return _image != null && _image.Length > 0;
        }
    }
}
