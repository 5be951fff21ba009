/*
 * Holds one system-open record decoded by the static Read: an integer id, five strings and a final
 * integer. The strings are kept verbatim, and nothing in this class evaluates open_condition or
 * invokes callback.
 */
using System.IO;

public class SystemOpenTemplate
{
	private int _system_id;

	private string _system_name;

	private string _open_condition;

	private string _callback;

	private string _macro;

	private string _icon;

	private int _performance;

	public int system_id
	{
		get
		{
			return this._system_id;
		}
		set
		{
			this._system_id = value;
		}
	}

	public string system_name
	{
		get
		{
			return this._system_name;
		}
		set
		{
			this._system_name = value;
		}
	}

	public string open_condition
	{
		get
		{
			return this._open_condition;
		}
		set
		{
			this._open_condition = value;
		}
	}

	public string callback
	{
		get
		{
			return this._callback;
		}
		set
		{
			this._callback = value;
		}
	}

	public string macro
	{
		get
		{
			return this._macro;
		}
		set
		{
			this._macro = value;
		}
	}

	public string icon
	{
		get
		{
			return this._icon;
		}
		set
		{
			this._icon = value;
		}
	}

	public int performance
	{
		get
		{
			return this._performance;
		}
		set
		{
			this._performance = value;
		}
	}

	/// <summary>
	/// Reads one integer, five length-prefixed strings and one integer, in that order. Each string
	/// read first decodes its own length, so even an empty string consumes one byte.
	/// </summary>
	public static SystemOpenTemplate Read(BinaryReader reader)
	{
		return new SystemOpenTemplate
		{
			system_id = reader.ReadInt32(),
			system_name = reader.ReadString(),
			open_condition = reader.ReadString(),
			callback = reader.ReadString(),
			macro = reader.ReadString(),
			icon = reader.ReadString(),
			performance = reader.ReadInt32()
		};
	}
}
