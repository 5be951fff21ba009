/*
 * Holds one upgrade step that links skill_id to next_skill_id, with a need_item string stored
 * unparsed and an integer cost. Read consumes an integer, an integer, a length-prefixed string and
 * an integer, and nothing checks that next_skill_id refers to an existing skill.
 */
using System.IO;

public class SkillUpgradeTemplate
{
	private int _skill_id;

	private int _next_skill_id;

	private string _need_item;

	private int _cost;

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

	public int next_skill_id
	{
		get
		{
			return this._next_skill_id;
		}
		set
		{
			this._next_skill_id = value;
		}
	}

	public string need_item
	{
		get
		{
			return this._need_item;
		}
		set
		{
			this._need_item = value;
		}
	}

	public int cost
	{
		get
		{
			return this._cost;
		}
		set
		{
			this._cost = value;
		}
	}

	public static SkillUpgradeTemplate Read(BinaryReader reader)
	{
		return new SkillUpgradeTemplate
		{
			skill_id = reader.ReadInt32(),
			next_skill_id = reader.ReadInt32(),
			need_item = reader.ReadString(),
			cost = reader.ReadInt32()
		};
	}
}
