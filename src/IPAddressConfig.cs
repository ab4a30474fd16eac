/*
 * Maps an IPv4 address to a provider name and a country by scanning numeric ranges. initialise
 * reads newIP.txt once from the working directory, where each usable line holds start, end,
 * province and provider separated by spaces. getInfo converts a dotted address to a number and
 * returns the first range that contains it. The load coroutine is a second route: it fetches the
 * same file name from streaming assets through WWW and hands the text to parse. A lookup made
 * before any table is loaded matches nothing and gets the fallback values.
 */
using System.Collections.Generic;

public class IPAddressConfig
{
    private bool mDone;

    private List<AddressAttr> mAddressList = new List<AddressAttr>();

    /// <summary>
    /// One inclusive address range with its province, provider and country codes.
    /// </summary>
    public class AddressAttr
    {
        long mIPStart, mIPEnd;
        ProvinceCode mAddress;
        ISPCode mISP;
        CountryCode mCountry;

        /// <summary>
        /// Display names for provider codes; an ISPCode without an entry here makes the isp getter
        /// throw KeyNotFoundException.
        /// </summary>
        Dictionary<ISPCode, string> ispCode = new Dictionary<ISPCode, string>(){
            {ISPCode.CMCC,"移动"},
            {ISPCode.CTCC,"电信"},
            {ISPCode.CUCC,"联通"},
            {ISPCode.Other,"其他"},
        };

        public AddressAttr(long start, long end, ISPCode isp, ProvinceCode addr, CountryCode country = CountryCode.Other)
        {
            mIPStart = start;
            mIPEnd = end;
            mAddress = addr;
            mISP = isp;
            mCountry = country;
        }

        public bool belong(long ip)
        {
            // Both ends are inclusive: with start 100 and end 200, both 100 and 200 belong, and
            // 201 does not.
            if (ip >= mIPStart && ip <= mIPEnd)
            {
                return true;
            }
            return false;
        }

        public string isp { get { return ispCode[mISP]; } }
        public string countryCode { get { return mCountry.ToString(); } }
    }

    public void initialise()
    {
        // After a successful load, later calls return at once, so the list is not filled twice.
        if (mDone) return;
        loadFromFile();
    }

    public bool isDone()
    {
        return mDone;
    }

    public void getInfo(string ip, out string isp, out string country)
    {
        long strIP = IPToInt(ip);
        // Linear scan, so where ranges overlap, the one from the earlier line wins.
        for (int i = 0; i < mAddressList.Count; i++)
        {
            if (mAddressList[i].belong(strIP))
            {
                isp = mAddressList[i].isp;
                country = mAddressList[i].countryCode;
                return;
            }
        }
        // Used when no range matches, including when the table is still empty.
        isp = "unknow";
        country = "other";
    }

    System.Collections.IEnumerator load()
    {
        string path = UnityEngine.Application.streamingAssetsPath + "/newIP.txt";
        using (UnityEngine.WWW www = new UnityEngine.WWW(path))
        {
            yield return www;
            if (www.isDone)
            {
                UnityEngine.Debug.Log(www.text);
                this.parse(www.text);
            }
        }

        mDone = true;
    }

    private void loadFromFile()
    {
        // A relative path resolves against the process working directory, not streaming assets. A
        // missing file throws FileNotFoundException, and mDone stays false.
        string[] lines = System.IO.File.ReadAllLines("newIP.txt");
        UnityEngine.Debug.Log("lines.Length=" + lines.Length);
        for (int i = 0; i < lines.Length; i++)
        {
            if (string.IsNullOrEmpty(lines[i])) continue;
            string[] tmpStr = lines[i].Split(' ');
            // Lines without exactly four space-separated fields are skipped. A field that fails
            // long.Parse or Enum.Parse throws and stops the load.
            if (tmpStr.Length != 4) continue;
            string addr = tmpStr[2];
            string isp = tmpStr[3];
            // Both loaders tag every entry as CountryCode.CN, so getInfo reports CN for any match.
            AddressAttr attr = new AddressAttr(long.Parse(tmpStr[0]), long.Parse(tmpStr[1]), (ISPCode)System.Enum.Parse(typeof(ISPCode), isp), (ProvinceCode)System.Enum.Parse(typeof(ProvinceCode), addr),CountryCode.CN);
            mAddressList.Add(attr);
        }
        UnityEngine.Debug.Log("Parse over! count=" + mAddressList.Count);
        mDone = true;
    }

    void parse(string text)
    {
        UnityEngine.Debug.Log("parse ip.txt");
        // Splitting on both '\r' and '\n' turns each CRLF into an extra empty entry, which the
        // next check skips.
        string[] lines = text.Split("\r\n".ToCharArray());
        UnityEngine.Debug.Log("lines.Length=" + lines.Length);
        for (int i = 0; i < lines.Length; i++)
        {
            if (string.IsNullOrEmpty(lines[i])) continue;
            string[] tmpStr = lines[i].Split(' ');
            if (tmpStr.Length != 4) continue;
            string addr = tmpStr[2];
            string isp = tmpStr[3];
            AddressAttr attr = new AddressAttr(long.Parse(tmpStr[0]), long.Parse(tmpStr[1]), (ISPCode)System.Enum.Parse(typeof(ISPCode), isp), (ProvinceCode)System.Enum.Parse(typeof(ProvinceCode), addr),CountryCode.CN);
            mAddressList.Add(attr);
        }
        UnityEngine.Debug.Log("Parse over! count=" + mAddressList.Count);
    }

    //将string类型的ip分割，转换为long类型
    long IPToInt(string ip)
    {
        char[] ch = new char[] { '.' };
        string[] str = ip.Split(ch);
        return (long.Parse(str[0]) << 24)
                     | (long.Parse(str[1]) << 16)
                     | (long.Parse(str[2]) << 8)
                     | long.Parse(str[3]);
    }
}
