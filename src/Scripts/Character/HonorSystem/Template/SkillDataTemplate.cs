/*
 * Holds one skill-data record, mostly integers plus a name and an effect string, decoded by the
 * static Read. The effect string is kept as unparsed text. The properties are plain field
 * accessors with no range checks, so negative or zero values pass through unchanged.
 */
using System.IO;

public class SkillDataTemplate
{
	private int _skill_id;

	private string _name;

	private int _level;

	private int _fury;

	private int _act;

	private int _pre_cd;

	private int _round_cd;

	private int _turn_max;

	private int _match_max;

	private string _effect;

	private int _surface;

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

	public int level
	{
		get
		{
			return this._level;
		}
		set
		{
			this._level = value;
		}
	}

	public int fury
	{
		get
		{
			return this._fury;
		}
		set
		{
			this._fury = value;
		}
	}

	public int act
	{
		get
		{
			return this._act;
		}
		set
		{
			this._act = value;
		}
	}

	public int pre_cd
	{
		get
		{
			return this._pre_cd;
		}
		set
		{
			this._pre_cd = value;
		}
	}

	public int round_cd
	{
		get
		{
			return this._round_cd;
		}
		set
		{
			this._round_cd = value;
		}
	}

	public int turn_max
	{
		get
		{
			return this._turn_max;
		}
		set
		{
			this._turn_max = value;
		}
	}

	public int match_max
	{
		get
		{
			return this._match_max;
		}
		set
		{
			this._match_max = value;
		}
	}

	public string effect
	{
		get
		{
			return this._effect;
		}
		set
		{
			this._effect = value;
		}
	}

	public int surface
	{
		get
		{
			return this._surface;
		}
		set
		{
			this._surface = value;
		}
	}

	/// <summary>
	/// Consumes eleven values: skill_id, then name as a length-prefixed string, then seven 4-byte
	/// integers, then effect as a string, and finally surface as an integer. This sequence is the
	/// binary layout and must match whatever produced the bytes.
	/// </summary>
	public static SkillDataTemplate Read(BinaryReader reader)
	{
		return new SkillDataTemplate
		{
			skill_id = reader.ReadInt32(),
			name = reader.ReadString(),
			level = reader.ReadInt32(),
			fury = reader.ReadInt32(),
			act = reader.ReadInt32(),
			pre_cd = reader.ReadInt32(),
			round_cd = reader.ReadInt32(),
			turn_max = reader.ReadInt32(),
			match_max = reader.ReadInt32(),
			effect = reader.ReadString(),
			surface = reader.ReadInt32()
		};
	}
}
