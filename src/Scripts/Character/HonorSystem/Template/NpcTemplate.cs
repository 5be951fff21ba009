/*
 * Holds one NPC record that the static Read decodes from a binary stream in a single pass. The
 * properties only store and return their fields, so nothing here interprets string fields such as
 * location, dialogue, appear or disappear.
 */
using System.IO;

public class NpcTemplate
{
	private int _template_id;

	private string _name;

	private string _name_color;

	private int _side;

	private int _model;

	private int _map_id;

	private string _location;

	private int _rotation;

	private string _dialogue;

	private string _appear;

	private string _disappear;

	private int _isStoryNpc;

	public int template_id
	{
		get
		{
			return this._template_id;
		}
		set
		{
			this._template_id = value;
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

	public string name_color
	{
		get
		{
			return this._name_color;
		}
		set
		{
			this._name_color = value;
		}
	}

	public int side
	{
		get
		{
			return this._side;
		}
		set
		{
			this._side = value;
		}
	}

	public int model
	{
		get
		{
			return this._model;
		}
		set
		{
			this._model = value;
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

	public string location
	{
		get
		{
			return this._location;
		}
		set
		{
			this._location = value;
		}
	}

	public int rotation
	{
		get
		{
			return this._rotation;
		}
		set
		{
			this._rotation = value;
		}
	}

	public string dialogue
	{
		get
		{
			return this._dialogue;
		}
		set
		{
			this._dialogue = value;
		}
	}

	public string appear
	{
		get
		{
			return this._appear;
		}
		set
		{
			this._appear = value;
		}
	}

	public string disappear
	{
		get
		{
			return this._disappear;
		}
		set
		{
			this._disappear = value;
		}
	}

	public int isStoryNpc
	{
		get
		{
			return this._isStoryNpc;
		}
		set
		{
			this._isStoryNpc = value;
		}
	}

	/// <summary>
	/// Consumes twelve values in this exact order, mixing 4-byte integers and length-prefixed
	/// strings. Swapping any two lines shifts every later read and garbles the rest of this record
	/// and the stream after it. A truncated stream throws EndOfStreamException, and no object is
	/// returned.
	/// </summary>
	public static NpcTemplate Read(BinaryReader reader)
	{
		return new NpcTemplate
		{
			template_id = reader.ReadInt32(),
			name = reader.ReadString(),
			name_color = reader.ReadString(),
			side = reader.ReadInt32(),
			model = reader.ReadInt32(),
			map_id = reader.ReadInt32(),
			location = reader.ReadString(),
			rotation = reader.ReadInt32(),
			dialogue = reader.ReadString(),
			appear = reader.ReadString(),
			disappear = reader.ReadString(),
			isStoryNpc = reader.ReadInt32()
		};
	}
}
