/*
 * Looks up the caller's location from an external IP service. It maps the JSON reply onto
 * TaoBaoIp, whose code and data fields must match the reply's member names.
 */
namespace Common
{
    public class TaoBaoIp
    {
        public int code;
        public taoBaoIpData data;
    }
    public class taoBaoIpData
    {
        public string country;
        public string country_id;
        public string area;
        public string area_id;
        public string region;
    }

    public class TaoBaoIPHelper
    {
        /// <summary>
        /// 获取用户访问的IP地址对应的物理位置
        /// </summary>
        /// <returns></returns>
        public static TaoBaoIp GetTaoBaoIp()
        {
            string ip = HttpContextHelper.GetIp();
            // The IP from HttpContextHelper goes into the query string as returned, without URL
            // encoding.
            string url = "http://ip.taobao.com/service/getIpInfo.php?ip=" + ip;
            string ipInfo = HttpHelper.GetData(url);

            TaoBaoIp taoBaoIp = JsonHelper.JsonToObj<TaoBaoIp>(ipInfo);

            return taoBaoIp;
        }
    }
}
