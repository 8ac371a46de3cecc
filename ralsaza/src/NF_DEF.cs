/// <summary>
/// The CRM's return codes as the replies carry them in IR_RET (see IR_RET).
/// </summary>
public static class NF_DEF
{
    public const string CRM_IR_OK = "1";
    public const string CRM_IR_FAIL = "2";
    public const string CRM_IR_NOT_EXISTS = "3";
}
