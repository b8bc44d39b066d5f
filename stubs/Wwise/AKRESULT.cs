// Stand-in for Wwise's AKRESULT (Wwise Unity integration, global namespace): the result a bank
// load reports.
public enum AKRESULT
{
    AK_Success = 1
}
