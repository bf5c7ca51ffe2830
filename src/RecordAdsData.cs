/*
 * One ad's settings: Android, iOS and UnityAds ids, an ads id, video and picture links,
 * per-platform target links, app ids and a repeat delay. ToString puts every field on one line for
 * logging.
 */
using System.Collections.Generic;

public class RecordAdsData
{
        public List<string> app_ids;
        public string id_Android_app_id;
        public string id_Android_banner;
        public string id_Android_interstitial;
        public string id_iOS_app_id;
        public string id_iOS_banner;
        public string id_iOS_interstitial;
        public string id_UnityAds_android;
        public string id_UnityAds_iOS;
        public string ads_id;
        public string video_url;
        public string pic_url;
        public string goto_url_ios;
        public string goto_url_android;
        /// <summary>
        /// Minutes before this ad may show again (a clicked ad waits a day instead).
        /// </summary>
        public int delay_mins;

        public string ToString()
        {
                // app_ids prints as "[a, b]", and a null or empty list gives "[]".
                string s = "[";
                if (app_ids != null && app_ids.Count > 0) {
                        for (int i = 0; i < app_ids.Count; i++) {
                                if (i > 0) {
                                        s += ", ";
                                }
                                s += app_ids[i];
                        }
                }
                s += "]";
                // The eight platform id fields are called with ToString directly, so each must be
                // non-null here. The fields after them are concatenated and print as empty text
                // when null.
                string str = "{id_Android_app_id=" + id_Android_app_id.ToString() + ", id_Android_banner=" + id_Android_banner.ToString() + ", id_Android_interstitial=" + id_Android_interstitial.ToString();
                str = str + ", id_iOS_app_id=" + id_iOS_app_id.ToString() + ", id_iOS_banner=" + id_iOS_banner.ToString() + ", id_iOS_interstitial=" + id_iOS_interstitial.ToString();
                str = str + ", id_UnityAds_android=" + id_UnityAds_android.ToString() + ", id_UnityAds_iOS=" + id_UnityAds_iOS.ToString();
                return str + ", ads_id=" + ads_id + ", app_ids=" + s + ", delay_mins=" + delay_mins + ", video_url=" + video_url + ", pic_url=" + pic_url + ", url_ios=" + goto_url_ios + ", url_android=" + goto_url_android + "}";
        }
}
