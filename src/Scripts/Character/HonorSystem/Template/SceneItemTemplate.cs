/*
 * Holds one scene-item record read from a binary stream by the static Read. Ids, kinds and effects
 * are integers, while name, pic_id, locations and obtainment stay as raw strings that this class
 * does not parse. The properties do no validation, so a record holds whatever the stream
 * contained.
 */
using System.IO;

public class SceneItemTemplate
{
	private int _id;

	private string _name;

	private int _type;

	private int _load_type;

	private int _pic_type;

	private string _pic_id;

	private int _map_id;

	private string _locations;

	private string _obtainment;

	private int _effect;

	private int _change_effect;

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

	public int load_type
	{
		get
		{
			return this._load_type;
		}
		set
		{
			this._load_type = value;
		}
	}

	public int pic_type
	{
		get
		{
			return this._pic_type;
		}
		set
		{
			this._pic_type = value;
		}
	}

	public string pic_id
	{
		get
		{
			return this._pic_id;
		}
		set
		{
			this._pic_id = value;
		}
	}

	public int map_id
	{
		get
		{
			return this._map_id;
		}
		set
		{
			this._map_id = value;
		}
	}

	public string locations
	{
		get
		{
			return this._locations;
		}
		set
		{
			this._locations = value;
		}
	}

	public string obtainment
	{
		get
		{
			return this._obtainment;
		}
		set
		{
			this._obtainment = value;
		}
	}

	public int effect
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

	public int change_effect
	{
		get
		{
			return this._change_effect;
		}
		set
		{
			this._change_effect = value;
		}
	}

	/// <summary>
	/// Reads eleven fields, each as an integer or a length-prefixed string according to its type,
	/// in the order listed. Each read advances the reader, so this order defines the record layout.
	/// A mismatch corrupts this record and every record after it in the same stream.
	/// </summary>
	public static SceneItemTemplate Read(BinaryReader reader)
	{
		return new SceneItemTemplate
		{
			id = reader.ReadInt32(),
			name = reader.ReadString(),
			type = reader.ReadInt32(),
			load_type = reader.ReadInt32(),
			pic_type = reader.ReadInt32(),
			pic_id = reader.ReadString(),
			map_id = reader.ReadInt32(),
			locations = reader.ReadString(),
			obtainment = reader.ReadString(),
			effect = reader.ReadInt32(),
			change_effect = reader.ReadInt32()
		};
	}
}
