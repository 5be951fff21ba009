/*
 * Holds one suit record of two integers followed by three strings, decoded by the static Read. The
 * cloths field keeps its raw string form and is not split into parts here.
 */
using System.IO;

public class SuitTemplate
{
	private int _suit_id;

	private int _grade;

	private string _cloths;

	private string _name;

	private string _icon;

	public int suit_id
	{
		get
		{
			return this._suit_id;
		}
		set
		{
			this._suit_id = value;
		}
	}

	public int grade
	{
		get
		{
			return this._grade;
		}
		set
		{
			this._grade = value;
		}
	}

	public string cloths
	{
		get
		{
			return this._cloths;
		}
		set
		{
			this._cloths = value;
		}
	}

	public string name
	{
		get
		{
			return this._name;
		}
		set
		{
			this._name = value;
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

	/// <summary>
	/// The order is suit_id, grade, then cloths, name and icon as length-prefixed strings, and it
	/// must match the byte layout.
	/// </summary>
	public static SuitTemplate Read(BinaryReader reader)
	{
		return new SuitTemplate
		{
			suit_id = reader.ReadInt32(),
			grade = reader.ReadInt32(),
			cloths = reader.ReadString(),
			name = reader.ReadString(),
			icon = reader.ReadString()
		};
	}
}
