/*
 * Holds a slot record of three integers. Read consumes exactly 12 bytes, as type, then id, then
 * need_level, so reordering the assignments would swap their values without raising any error.
 */
using System.IO;

public class SkillSlotTemplate
{
	private int _type;

	private int _id;

	private int _need_level;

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

	public int need_level
	{
		get
		{
			return this._need_level;
		}
		set
		{
			this._need_level = value;
		}
	}

	public static SkillSlotTemplate Read(BinaryReader reader)
	{
		return new SkillSlotTemplate
		{
			type = reader.ReadInt32(),
			id = reader.ReadInt32(),
			need_level = reader.ReadInt32()
		};
	}
}
