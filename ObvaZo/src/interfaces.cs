/// <summary>
/// Result codes start at 1, so the default value 0 matches none.
/// </summary>
public enum IR_RET : int
{
    IR_OK = 1, IR_FAIL = 2, IR_NOT_EXISTS = 3
}

namespace ObvaZo
{
    public delegate void DelegateUninstallSWID();
}
