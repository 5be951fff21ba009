/*
 * Holds one treasure-box configuration row and rebuilds it from a binary stream through the static
 * Read method. Read takes five 32-bit integers, then three length-prefixed strings, then a final
 * integer, in exactly the order the properties are assigned. The stream layout and the initializer
 * order must stay in step, because reordering either one shifts every later field.
 */
using System.IO;
using UnityEngine;

public class TreasureBoxtemplate
{
	private int boxType;
	private int areanStage;
	private int boxStage;
	private int coolTime;
	private int dropId;
	private string description;
	private string certainDrop;
	private string mayDrop;
	private int modelId;

	public int box_type
	{
		get
		{
			return this.boxType;
		}
		set
		{
			this.boxType = value;
		}
	}

	public int arean_stage
	{
		get
		{
			return this.areanStage;
		}
		set
		{
			this.areanStage = value;
		}
	}

	public int box_stage
	{
		get
		{
			return this.boxStage;
		}
		set
		{
			this.boxStage = value;
		}
	}

	public int cool_time
	{
		get
		{
			return this.coolTime;
		}
		set
		{
			this.coolTime = value;
		}
	}

	public int drop_id
	{
		get
		{
			return this.dropId;
		}
		set
		{
			this.dropId = value;
		}
	}

	public string desc
	{
		get
		{
			return this.description;
		}
		set
		{
			this.description = value;
		}
	}

	public string certain_drop
	{
		get
		{
			return this.certainDrop;
		}
		set
		{
			this.certainDrop = value;
		}
	}

	public string may_drop
	{
		get
		{
			return this.mayDrop;
		}
		set
		{
			this.mayDrop = value;
		}
	}

	public int model_id
	{
		get
		{
			return this.modelId;
		}
		set
		{
			this.modelId = value;
		}
	}

	/// <summary>
	/// Object-initializer assignments run top to bottom. Each ReadInt32 consumes four little-endian
	/// bytes at the current position, and each ReadString consumes a length-prefixed string. If the
	/// stream is truncated, the call throws EndOfStreamException and returns no object.
	/// </summary>
	public static TreasureBoxtemplate Read(BinaryReader reader)
	{
		return new TreasureBoxtemplate
		{
			box_type = reader.ReadInt32(),
			arean_stage = reader.ReadInt32(),
			box_stage = reader.ReadInt32(),
			cool_time = reader.ReadInt32(),
			drop_id = reader.ReadInt32(),
			desc = reader.ReadString(),
			certain_drop = reader.ReadString(),
			may_drop = reader.ReadString(),
			model_id = reader.ReadInt32()
		};
	}
}
