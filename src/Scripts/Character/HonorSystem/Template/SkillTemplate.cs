/*
 * Holds one skill definition decoded by the static Read: integer id, icon, type, skill_template
 * and open_level, alongside the name, desc and skill_display strings. skill_display is kept as
 * text and is not resolved against SkillDisplayTemplate here.
 */
using System.IO;

public class SkillTemplate
{
	private int _skill_id;

	private string _name;

	private int _icon;

	private int _type;

	private int _skill_template;

	private int _open_level;

	private string _desc;

	private string _skill_display;

	public int skill_id
	{
		get
		{
			return this._skill_id;
		}
		set
		{
			this._skill_id = value;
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

	public int icon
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

	public int type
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

	public int skill_template
	{
		get
		{
			return this._skill_template;
		}
		set
		{
			this._skill_template = value;
		}
	}

	public int open_level
	{
		get
		{
			return this._open_level;
		}
		set
		{
			this._open_level = value;
		}
	}

	public string desc
	{
		get
		{
			return this._desc;
		}
		set
		{
			this._desc = value;
		}
	}

	public string skill_display
	{
		get
		{
			return this._skill_display;
		}
		set
		{
			this._skill_display = value;
		}
	}

	/// <summary>
	/// Reads eight fields in this order: an integer, a string, four integers, then two strings.
	/// Each string is length-prefixed, so with a wrong order a length would be read from integer
	/// bytes, which can throw or produce garbage.
	/// </summary>
	public static SkillTemplate Read(BinaryReader reader)
	{
		return new SkillTemplate
		{
			skill_id = reader.ReadInt32(),
			name = reader.ReadString(),
			icon = reader.ReadInt32(),
			type = reader.ReadInt32(),
			skill_template = reader.ReadInt32(),
			open_level = reader.ReadInt32(),
			desc = reader.ReadString(),
			skill_display = reader.ReadString()
		};
	}
}
