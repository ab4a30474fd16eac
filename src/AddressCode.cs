/*
 * Codes of an address range in IPAddressConfig: the provider, the province and the country, read
 * by name from newIP.txt and sent by number in JoinRequest.
 */
public enum ISPCode
{
	Other,
	CMCC,
	CTCC,
	CUCC,
}

public enum ProvinceCode
{
	Other,
}

public enum CountryCode
{
	Other,
	CN,
}
