/// <summary>
/// Result codes for success, failure and not-exists, numbered from 1, so a default value of 0
/// matches none of them.
/// </summary>
public enum IR_RET
{
	IR_OK = 1,
	IR_FAIL = 2,
	IR_NOT_EXISTS = 3
}
