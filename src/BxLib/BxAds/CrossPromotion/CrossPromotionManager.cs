/*
 * Keeps one persistent instance that parses a list of cross-promotion ads, downloads their images
 * one at a time and hands ads out in order to one waiting callback at a time. SetAds fills the
 * list, and the first GetNextAd(callback) call starts the download chain. Each finished image
 * triggers ImageDownloadedCallback, which drops a failed ad, retries the pending request and
 * starts the next download. _downloadIndex marks the download front and _currentIndex marks the
 * next ad to hand out.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BxLib.BxAds.CrossPromotion
{
    public class CrossPromotionManager : MonoBehaviour 
    {
        private static CrossPromotionManager s_instance;

        private bool _isInitialized;
        private List<CrossPromotionAd> _adsList;
        private int _downloadIndex;
        private bool _imagesDownloadStarted;

        private int _currentIndex;
        public bool isInBubbleMode;

        public delegate void GetNextAdDelegate(CrossPromotionAd crossPromotionAd);

        private GetNextAdDelegate _getNextAdCallback;

        public bool IsInitialized
        {
            get
            {
                return _isInitialized;
            }
            set
            {
                _isInitialized = value;
            }
        }

        /// <summary>
        /// Returns one more than the download front; for example, after two successful downloads
        /// _downloadIndex is 2 and this reports 3.
        /// </summary>
        public int AdsDownloaded
        {
            get
            {
                return _downloadIndex + 1;
            }
        }

        public static CrossPromotionManager GetInstance()
        {
            return s_instance;
        }

		void Awake()
		{
			if (s_instance == null)
			{
				s_instance = this;
				DontDestroyOnLoad(gameObject);
				Initialize();
			}
			else
			{
				Destroy(gameObject);
			}
		}

        private void Initialize()
        {
            _isInitialized = false;
            _adsList = new List<CrossPromotionAd>();
            isInBubbleMode = false;
        }

        /// <summary>
        /// Expects "#"-separated text: a count, then a link and an image URL for each ad, so
        /// "2#a#ia#b#ib" adds two ads. On malformed text the exception is swallowed, any ads parsed
        /// before the failure stay in the list, and IsInitialized stays false. Repeated calls
        /// append to the list.
        /// </summary>
        public void SetAds(string crossPromotionString)
        {
            try
            {
                string[] separators = new string[1];
                separators[0] = "#";
                var strList = crossPromotionString.Split(separators, System.StringSplitOptions.None);

                int i = 0;

                int elementsToRead = int.Parse(strList[i]); i++;
                for (int count = 0; count < elementsToRead; count++)
                {
                    string url = strList[i]; i++;
                    string imageUrl = strList[i]; i++;
                    CrossPromotionAd crossPromotionAd = new CrossPromotionAd(url, imageUrl);
                    _adsList.Add(crossPromotionAd);
                }
                _isInitialized = true;
            }
            catch (System.Exception)
            {
                // Client may send wrong format data.
            }       
        }

        private void DownloadNextAdImage()
        {
            if (_downloadIndex < _adsList.Count)
            {
                StartCoroutine(_adsList[_downloadIndex].DownloadImage(ImageDownloadedCallback));
            }
        }

        /// <summary>
        /// A failed ad is removed without moving _downloadIndex, because the next ad shifts into
        /// that slot. The pending request is retried before the next download starts, so a waiting
        /// caller can get the image that just finished.
        /// </summary>
        public void ImageDownloadedCallback()
        {
            if (_adsList[_downloadIndex].IsAvailable() == false)
            {
                _adsList.RemoveAt(_downloadIndex);
            }
            else
            {
                _downloadIndex++;
            }
            GetNextAd();
            DownloadNextAdImage();
        }

        public void GetNextAd(GetNextAdDelegate callback)
        {
            if (_imagesDownloadStarted == false)
            {
                _imagesDownloadStarted = true;
                DownloadNextAdImage();
            }

            _getNextAdCallback = callback;
            GetNextAd();
        }

        private void GetNextAd()
        {
            // Serves only when a callback is waiting and the ad at _currentIndex is available.
            // Otherwise the callback stays stored and is retried after each download.
            if (_getNextAdCallback != null && _currentIndex < _adsList.Count && _adsList[_currentIndex].IsAvailable())
            {
                int index = _currentIndex;
                _currentIndex++;
                _getNextAdCallback(_adsList[index]);
                _getNextAdCallback = null;
            }
        }

        /// <summary>
        /// The urls of the ads in list order.
        /// </summary>
        public List<string> GetStringList()
        {
            return _adsList.ConvertAll(ad => ad.url);
        }

        public void RestartAdSequence()
        {
            _currentIndex = 0;
        }

        public void ExitBubbleMode()
        {
            // Simulates a tap on every active CrossPromotionController by calling touch and then
            // release.
            CrossPromotionController[] controllers = (CrossPromotionController[])FindObjectsOfType(typeof(CrossPromotionController));
            foreach (CrossPromotionController controller in controllers)
            {
                controller.OnBackgroundTouch();
                controller.OnBackgroundRelease();
            }
        }
    }
}
