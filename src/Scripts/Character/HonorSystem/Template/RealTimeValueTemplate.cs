/*
 * Holds a key, value and type triple, which Read takes as three length-prefixed strings in that
 * order. The value stays raw text, and nothing in this class converts it according to type.
 */
using System.IO;

public class RealTimeValueTemplate
{
	private string _key;

	private string _value;

	private string _type;

	public string key
	{
		get
		{
			return this._key;
		}
		set
		{
			this._key = value;
		}
	}

	public string value
	{
		get
		{
			return this._value;
		}
		set
		{
			this._value = value;
		}
	}

	public string type
	{
		get
		{
			return this._type;
		}
		set
		{
			this._type = value;
		}
	}

	public static RealTimeValueTemplate Read(BinaryReader reader)
	{
		return new RealTimeValueTemplate
		{
			key = reader.ReadString(),
			value = reader.ReadString(),
			type = reader.ReadString()
		};
	}
}
