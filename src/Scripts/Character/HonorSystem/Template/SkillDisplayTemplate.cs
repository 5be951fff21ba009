/*
 * Pairs an integer id with a display string; Read takes one 4-byte integer and then one
 * length-prefixed string, in that order.
 */
using System.IO;

public class SkillDisplayTemplate
{
	private int _id;

	private string _display;

	public int id
	{
		get
		{
			return this._id;
		}
		set
		{
			this._id = value;
		}
	}

	public string display
	{
		get
		{
			return this._display;
		}
		set
		{
			this._display = value;
		}
	}

	public static SkillDisplayTemplate Read(BinaryReader reader)
	{
		return new SkillDisplayTemplate
		{
			id = reader.ReadInt32(),
			display = reader.ReadString()
		};
	}
}
