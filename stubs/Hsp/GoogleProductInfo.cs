// Stand-in for the HSP SDK's Google Play product info (GoogleProductInfo); only its name is used.
public class GoogleProductInfo
{
}
