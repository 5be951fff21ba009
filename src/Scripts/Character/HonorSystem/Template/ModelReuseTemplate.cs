/*
 * Holds one model-reuse record as five integers and a string, filled by the static Read from a
 * binary stream; the properties only store and return their backing fields, with no checks.
 */
using System.IO;

public class ModelReuseTemplate
{
	private int _model_id;

	private int _source_id;

	private int _texture_id;

	private int _scale;

	private int _blend_texture_id;

	private string _default_color;

	public int model_id
	{
		get
		{
			return this._model_id;
		}
		set
		{
			this._model_id = value;
		}
	}

	public int source_id
	{
		get
		{
			return this._source_id;
		}
		set
		{
			this._source_id = value;
		}
	}

	public int texture_id
	{
		get
		{
			return this._texture_id;
		}
		set
		{
			this._texture_id = value;
		}
	}

	public int scale
	{
		get
		{
			return this._scale;
		}
		set
		{
			this._scale = value;
		}
	}

	public int blend_texture_id
	{
		get
		{
			return this._blend_texture_id;
		}
		set
		{
			this._blend_texture_id = value;
		}
	}

	public string default_color
	{
		get
		{
			return this._default_color;
		}
		set
		{
			this._default_color = value;
		}
	}

	/// <summary>
	/// Reads five 4-byte integers and then one length-prefixed string. Object-initializer
	/// assignments run top to bottom, so this order is the stream layout and must not be
	/// rearranged.
	/// </summary>
	public static ModelReuseTemplate Read(BinaryReader reader)
	{
		return new ModelReuseTemplate
		{
			model_id = reader.ReadInt32(),
			source_id = reader.ReadInt32(),
			texture_id = reader.ReadInt32(),
			scale = reader.ReadInt32(),
			blend_texture_id = reader.ReadInt32(),
			default_color = reader.ReadString()
		};
	}
}
