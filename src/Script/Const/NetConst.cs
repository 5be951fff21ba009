/*
 * Error codes for network failures: 1 for a timeout, 2 for an exception.
 */
using UnityEngine;

public class NetConst
{
    public const int ERR_TIMEOUT = 1;
	public const int ERR_EXCEPTION = 2;
}
