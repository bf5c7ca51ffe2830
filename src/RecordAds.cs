/// <summary>
/// A list of ad entries. ToString joins each entry's text with commas inside "{[ ]}", or gives
/// "{[null]}" when the list is unset.
/// </summary>
public class RecordAds
{
        public RecordAdsData[] ads;

        public string ToString()
        {
                string str = "{[";
                if (ads != null) {
                        for (int i = 0; i < ads.Length; i++) {
                                if (i > 0) {
                                        str += ", ";
                                }
                                str += ads[i].ToString();
                        }
                } else {
                        str += "null";
                }
                return str + "]}";
        }
}
