/*
 * Forwards each socket message to Callback, cast to T; once Dispose clears Callback, messages are
 * ignored.
 */
using System;

public class SimpleSocketHandler<T> : Interface.Base.ISocketHandler , IDisposable
{
	public Action<int, T> Callback;
	
	public void Dispose()
	{
		Callback = null;
	}

	public SimpleSocketHandler(Action<int, T> cb)
	{
		this.Callback = cb;
	}

	public void handleSocketMsg(int cmdCode, object proto)
	{
		if(Callback != null) {
			Callback(cmdCode, (T)proto);
		}
	}
}
