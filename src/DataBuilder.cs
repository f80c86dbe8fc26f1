/// <summary>
/// Converts thirteen Data types to and from the protobuf wire format, field by field, on top of
/// protobuf-net's TypeModel base. GetKeyImpl turns a Type into its index in knownTypes; Serialize
/// and Deserialize switch on that index and call the matching static Write or Read overload. Nested
/// messages form a tree: Root holds LevelData and Achievement arrays plus Options, Tutorial and
/// GameData, and LevelData holds an Item and arrays of the other block, layer, direction, mission
/// and spawn records. Each child is written as a length-prefixed sub-item and read by a recursive
/// Read call. Zero, false and null values are left out of the output, and any Read leaves such
/// fields untouched.
/// </summary>
public sealed class DataBuilder : global::ProtoBuf.Meta.TypeModel {
	/// <summary>
	/// Nothing to set up: the only state is the static knownTypes table, so every instance behaves
	/// the same and can be shared.
	/// </summary>
	public DataBuilder() {
	}
	/// <summary>
	/// A type's position in this array is its key, and both switches at the end of the class
	/// hard-code the same positions. For example, typeof(Data.Root) is at index 10, so it must stay
	/// case 10 in Serialize and in Deserialize. Appending a type keeps existing keys stable.
	/// Inserting or reordering shifts every later key, and both switches must then be renumbered to
	/// match.
	/// </summary>
	private static readonly global::System.Type[] knownTypes = new global::System.Type[] { typeof(Data.Achievement), typeof(Data.BlockInfo), typeof(Data.DirectionInfo), typeof(Data.GameData), typeof(Data.Item), typeof(Data.LayerInfo), typeof(Data.LevelData), typeof(Data.LimitCondition), typeof(Data.MissionInfo), typeof(Data.Options), typeof(Data.Root), typeof(Data.SpawnInfo), typeof(Data.Tutorial) };
	/// <summary>
	/// Emits Achievement fields in ascending number order 1 to 8, then 100. Each one is skipped
	/// when it is null or zero. Example: successcount 0 and reward 5 write nothing for field 3,
	/// then tag byte (4&lt;&lt;3)|0 = 0x20 followed by varint 0x05 for field 4.
	/// </summary>
	private static void Write(global::Data.Achievement @this, global::ProtoBuf.ProtoWriter dest) {
		// The exact-type check rejects subclasses. This writer only knows Achievement's own
		// members, so any extra data a subtype carried would otherwise be lost without notice.
		if(@this.GetType()!=typeof(global::Data.Achievement)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.Achievement), @this.GetType());
		string name = @this.name;
		// A null string is omitted entirely, so the reader leaves the target's name as it already
		// was instead of setting it to null.
		if(name != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(name, dest);
		}
		string successtarget = @this.successtarget;
		if(successtarget != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(successtarget, dest);
		}
		int successcount = @this.successcount;
		// Zero is the wire default and is not written. Negative values go through WriteInt32 as a
		// sign-extended varint, which costs ten bytes each under the protobuf encoding.
		if(successcount != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(successcount, dest);
		}
		int reward = @this.reward;
		if(reward != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(reward, dest);
		}
		string title = @this.title;
		if(title != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(title, dest);
		}
		string achievedDesc = @this.achievedDesc;
		if(achievedDesc != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(achievedDesc, dest);
		}
		string unAchievedDesc = @this.unAchievedDesc;
		if(unAchievedDesc != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(unAchievedDesc, dest);
		}
		string achievementkey = @this.achievementkey;
		if(achievementkey != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(achievementkey, dest);
		}
		string key = @this.key;
		if(key != null) {
			// The key string sits at field 100 in every type that has one, leaving the numbers 9
			// to 99 unused here. Tag (100<<3)|2 = 802 needs two varint bytes, 0xA2 0x06, unlike
			// the one-byte tags of fields 1 to 15.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(key, dest);
		}
	}
	/// <summary>
	/// Reads fields until the current message ends and merges them into obj. A caller-supplied
	/// instance is updated in place. A null obj causes a new Achievement to be created when the
	/// first field arrives, whatever its number, so fields absent from the input keep their
	/// constructed values.
	/// </summary>
	private static global::Data.Achievement Read(global::Data.Achievement obj, global::ProtoBuf.ProtoReader source) {
		int num;
		// ReadFieldHeader gives 0 at the end of the stream or of the enclosing sub-item, which
		// ends the loop. The header's wire type is left in the reader for the Read call that
		// follows.
		while((num = source.ReadFieldHeader()) > 0) {
			if(num==1) {
				// Every branch repeats this lazy creation so that a non-null obj from the caller
				// is never replaced. NoteObject registers the fresh instance with the reader
				// before any of its fields are filled.
				if(obj == null) {
					obj = new global::Data.Achievement();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				string value = source.ReadString();
				// The null guard keeps the existing name if the read yields no string, so a merge
				// never wipes a value that is already present.
				if(value != null) obj.name = value;
			} else if(num==2) {
				if(obj == null) {
					obj = new global::Data.Achievement();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				string value = source.ReadString();
				if(value != null) obj.successtarget = value;
			} else if(num==3) {
				if(obj == null) {
					obj = new global::Data.Achievement();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				// A scalar seen twice simply overwrites the first value, so the last occurrence in
				// the stream wins.
				obj.successcount = value;
			} else if(num==4) {
				if(obj == null) {
					obj = new global::Data.Achievement();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.reward = value;
			} else if(num==5) {
				if(obj == null) {
					obj = new global::Data.Achievement();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				string value = source.ReadString();
				if(value != null) obj.title = value;
			} else if(num==6) {
				if(obj == null) {
					obj = new global::Data.Achievement();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				string value = source.ReadString();
				if(value != null) obj.achievedDesc = value;
			} else if(num==7) {
				if(obj == null) {
					obj = new global::Data.Achievement();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				string value = source.ReadString();
				if(value != null) obj.unAchievedDesc = value;
			} else if(num==8) {
				if(obj == null) {
					obj = new global::Data.Achievement();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				string value = source.ReadString();
				if(value != null) obj.achievementkey = value;
			} else if(num==100) {
				if(obj == null) {
					obj = new global::Data.Achievement();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				string value = source.ReadString();
				// Field 100 carries the key here just as in the other keyed types, so one dispatch
				// value can be shared across them.
				if(value != null) obj.key = value;
			} else {
				// Unknown field numbers are skipped rather than rejected, so input written with
				// additional fields still loads. The object is still created first, so a message
				// holding only unknown fields yields an instance and not null.
				if(obj == null) {
					obj = new global::Data.Achievement();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				source.SkipField();
			}
		}
		// An empty message, such as a zero-length sub-item, never enters the loop. This block
		// therefore guarantees that Read never returns null.
		if(obj == null) {
			obj = new global::Data.Achievement();
			global::ProtoBuf.ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	/// <summary>
	/// BlockInfo is four plain ints on fields 1 to 4. When all four are zero nothing is written,
	/// and the parent still emits a zero-length sub-item, which reads back as a fresh BlockInfo.
	/// </summary>
	private static void Write(global::Data.BlockInfo @this, global::ProtoBuf.ProtoWriter dest) {
		if(@this.GetType()!=typeof(global::Data.BlockInfo)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.BlockInfo), @this.GetType());
		int blockType = @this.blockType;
		if(blockType != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(blockType, dest);
		}
		int blockColor = @this.blockColor;
		if(blockColor != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(blockColor, dest);
		}
		int detailType = @this.detailType;
		if(detailType != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(detailType, dest);
		}
		int blockLife = @this.blockLife;
		if(blockLife != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(blockLife, dest);
		}
	}
	/// <summary>
	/// Same merge-and-skip loop as the other readers, with four int branches. Repeated numbers
	/// overwrite, and anything other than 1 to 4 is skipped.
	/// </summary>
	private static global::Data.BlockInfo Read(global::Data.BlockInfo obj, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			if(num==1) {
				if(obj == null) {
					obj = new global::Data.BlockInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.blockType = value;
			} else if(num==2) {
				if(obj == null) {
					obj = new global::Data.BlockInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.blockColor = value;
			} else if(num==3) {
				if(obj == null) {
					obj = new global::Data.BlockInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.detailType = value;
			} else if(num==4) {
				if(obj == null) {
					obj = new global::Data.BlockInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.blockLife = value;
			} else {
				if(obj == null) {
					obj = new global::Data.BlockInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				source.SkipField();
			}
		}
		if(obj == null) {
			obj = new global::Data.BlockInfo();
			global::ProtoBuf.ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	/// <summary>
	/// Single-field message. Example: directionType 3 writes exactly two bytes, 0x08 then 0x03, and
	/// directionType 0 writes nothing at all.
	/// </summary>
	private static void Write(global::Data.DirectionInfo @this, global::ProtoBuf.ProtoWriter dest) {
		if(@this.GetType()!=typeof(global::Data.DirectionInfo)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.DirectionInfo), @this.GetType());
		int directionType = @this.directionType;
		if(directionType != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(directionType, dest);
		}
	}
	/// <summary>
	/// Reads field 1 and skips everything else. On empty input it returns a new instance whose
	/// directionType is whatever the constructor set.
	/// </summary>
	private static global::Data.DirectionInfo Read(global::Data.DirectionInfo obj, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			if(num==1) {
				if(obj == null) {
					obj = new global::Data.DirectionInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.directionType = value;
			} else {
				if(obj == null) {
					obj = new global::Data.DirectionInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				source.SkipField();
			}
		}
		if(obj == null) {
			obj = new global::Data.DirectionInfo();
			global::ProtoBuf.ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	/// <summary>
	/// GameData carries only the key at field 100, so a null key produces an empty message body.
	/// </summary>
	private static void Write(global::Data.GameData @this, global::ProtoBuf.ProtoWriter dest) {
		if(@this.GetType()!=typeof(global::Data.GameData)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.GameData), @this.GetType());
		string key = @this.key;
		if(key != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(key, dest);
		}
	}
	/// <summary>
	/// Only field 100 is recognised. Any other number is skipped, and the object is still created
	/// so that the result is never null.
	/// </summary>
	private static global::Data.GameData Read(global::Data.GameData obj, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			if(num==100) {
				if(obj == null) {
					obj = new global::Data.GameData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				string value = source.ReadString();
				if(value != null) obj.key = value;
			} else {
				if(obj == null) {
					obj = new global::Data.GameData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				source.SkipField();
			}
		}
		if(obj == null) {
			obj = new global::Data.GameData();
			global::ProtoBuf.ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	/// <summary>
	/// The flags are written only when true, each as a varint header plus one byte. A false flag is
	/// indistinguishable on the wire from one that was never set.
	/// </summary>
	private static void Write(global::Data.Item @this, global::ProtoBuf.ProtoWriter dest) {
		if(@this.GetType()!=typeof(global::Data.Item)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.Item), @this.GetType());
		bool isMarshmallowPop = @this.isMarshmallowPop;
		if(isMarshmallowPop) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			// WriteBoolean stores true as the varint 1, so each set flag costs two bytes in total.
			global::ProtoBuf.ProtoWriter.WriteBoolean(isMarshmallowPop, dest);
		}
		bool isCandyCorn = @this.isCandyCorn;
		if(isCandyCorn) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteBoolean(isCandyCorn, dest);
		}
		bool isRocketChocolate = @this.isRocketChocolate;
		if(isRocketChocolate) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteBoolean(isRocketChocolate, dest);
		}
		bool isUfo = @this.isUfo;
		if(isUfo) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteBoolean(isUfo, dest);
		}
		bool isPalletCookie = @this.isPalletCookie;
		if(isPalletCookie) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteBoolean(isPalletCookie, dest);
		}
		string key = @this.key;
		if(key != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(key, dest);
		}
	}
	/// <summary>
	/// Flags are assigned directly from ReadBoolean, so a flag explicitly written later in the
	/// stream overwrites an earlier one. Absent flags keep the value already in obj or set by the
	/// constructor.
	/// </summary>
	private static global::Data.Item Read(global::Data.Item obj, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			if(num==1) {
				if(obj == null) {
					obj = new global::Data.Item();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				bool value = source.ReadBoolean();
				obj.isMarshmallowPop = value;
			} else if(num==2) {
				if(obj == null) {
					obj = new global::Data.Item();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				bool value = source.ReadBoolean();
				obj.isCandyCorn = value;
			} else if(num==3) {
				if(obj == null) {
					obj = new global::Data.Item();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				bool value = source.ReadBoolean();
				obj.isRocketChocolate = value;
			} else if(num==4) {
				if(obj == null) {
					obj = new global::Data.Item();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				bool value = source.ReadBoolean();
				obj.isUfo = value;
			} else if(num==5) {
				if(obj == null) {
					obj = new global::Data.Item();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				bool value = source.ReadBoolean();
				obj.isPalletCookie = value;
			} else if(num==100) {
				if(obj == null) {
					obj = new global::Data.Item();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				string value = source.ReadString();
				// The key at field 100 follows the same null guard as in the other keyed types.
				if(value != null) obj.key = value;
			} else {
				if(obj == null) {
					obj = new global::Data.Item();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				source.SkipField();
			}
		}
		if(obj == null) {
			obj = new global::Data.Item();
			global::ProtoBuf.ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	/// <summary>
	/// LayerInfo has a single int at field 1. Zero is omitted, like every int field in this class.
	/// </summary>
	private static void Write(global::Data.LayerInfo @this, global::ProtoBuf.ProtoWriter dest) {
		if(@this.GetType()!=typeof(global::Data.LayerInfo)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.LayerInfo), @this.GetType());
		int layerType = @this.layerType;
		if(layerType != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(layerType, dest);
		}
	}
	/// <summary>
	/// Mirrors the writer above: field 1 sets layerType, other fields are skipped, and an empty
	/// body still returns a new object.
	/// </summary>
	private static global::Data.LayerInfo Read(global::Data.LayerInfo obj, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			if(num==1) {
				if(obj == null) {
					obj = new global::Data.LayerInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.layerType = value;
			} else {
				if(obj == null) {
					obj = new global::Data.LayerInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				source.SkipField();
			}
		}
		if(obj == null) {
			obj = new global::Data.LayerInfo();
			global::ProtoBuf.ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	/// <summary>
	/// The widest writer. In ascending field order it mixes scalars (1, 3, 12, 13, 100), one nested
	/// Item (2), unpacked int arrays (4, 10, 11) and arrays of nested messages (5 to 9). Children
	/// are written through the overloads above, so a change to a child's layout flows into
	/// LevelData output automatically.
	/// </summary>
	private static void Write(global::Data.LevelData @this, global::ProtoBuf.ProtoWriter dest) {
		if(@this.GetType()!=typeof(global::Data.LevelData)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.LevelData), @this.GetType());
		int stage = @this.stage;
		if(stage != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(stage, dest);
		}
		global::Data.Item item = @this.item;
		if(item != null) {
			// WireType.String marks a length-delimited value. StartSubItem and EndSubItem must
			// bracket exactly the child's Write call so that the length prefix matches the bytes
			// in between; writing anything else inside the bracket would corrupt the framing.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(item, dest);
			Write(item, dest);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
		int touchLimit = @this.touchLimit;
		if(touchLimit != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(touchLimit, dest);
		}
		// A null array writes nothing, and so does an empty one. Both read back identically,
		// leaving the target field as it was.
		int[] starCondition = @this.starCondition;
		if(starCondition != null) {
			// Elements are unpacked: every value gets its own header, and zeros are not filtered
			// here. Example: {0, 2, 0} writes three field-4 entries, 0x20 0x00, 0x20 0x02, 0x20
			// 0x00.
			foreach(int element in starCondition) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
				global::ProtoBuf.ProtoWriter.WriteInt32(element, dest);
			}
		}
		global::Data.LayerInfo[] layerInfo = @this.layerInfo;
		if(layerInfo != null) {
			foreach(global::Data.LayerInfo element in layerInfo) {
				// Null entries are dropped. An array {a, null, b} therefore reads back with length
				// 2, and b moves from index 2 to index 1.
				if(element != null) {
					// Each layer becomes its own field-5 sub-item. The reader gathers consecutive
					// ones into a single array.
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(element, dest);
					Write(element, dest);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
		global::Data.BlockInfo[] blockInfo = @this.blockInfo;
		if(blockInfo != null) {
			foreach(global::Data.BlockInfo element in blockInfo) {
				if(element != null) {
					// Same per-element framing as the layers, using field 6 for block entries.
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, dest);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(element, dest);
					Write(element, dest);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
		global::Data.DirectionInfo[] directionInfo = @this.directionInfo;
		if(directionInfo != null) {
			foreach(global::Data.DirectionInfo element in directionInfo) {
				if(element != null) {
					// Direction entries use field 7, one sub-item per non-null element.
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.String, dest);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(element, dest);
					Write(element, dest);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
		global::Data.MissionInfo[] missionInfo = @this.missionInfo;
		if(missionInfo != null) {
			foreach(global::Data.MissionInfo element in missionInfo) {
				if(element != null) {
					// Mission entries use field 8 and have the same null skipping, so index
					// positions can shift when the data is read back.
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.String, dest);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(element, dest);
					Write(element, dest);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
		global::Data.SpawnInfo[] spawnInfo = @this.spawnInfo;
		if(spawnInfo != null) {
			foreach(global::Data.SpawnInfo element in spawnInfo) {
				if(element != null) {
					// Spawn entries use field 9. Each SpawnInfo brings its own nested int array,
					// cols.
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.String, dest);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(element, dest);
					Write(element, dest);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
		// rate uses the same unpacked encoding as starCondition, on field 10.
		int[] rate = @this.rate;
		if(rate != null) {
			foreach(int element in rate) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.Variant, dest);
				global::ProtoBuf.ProtoWriter.WriteInt32(element, dest);
			}
		}
		// easyRate uses the same encoding on field 11. It is a separate array, so the lengths of
		// rate and easyRate are not tied to each other by this code.
		int[] easyRate = @this.easyRate;
		if(easyRate != null) {
			foreach(int element in easyRate) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.Variant, dest);
				global::ProtoBuf.ProtoWriter.WriteInt32(element, dest);
			}
		}
		int magicpotType = @this.magicpotType;
		// Zero is skipped, as with the other int scalars, and field 13 below follows the same
		// rule.
		if(magicpotType != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(magicpotType, dest);
		}
		int cobraType = @this.cobraType;
		if(cobraType != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(13, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(cobraType, dest);
		}
		string key = @this.key;
		if(key != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(key, dest);
		}
	}
	/// <summary>
	/// Merges a LevelData message into obj. The scalars overwrite, the nested Item merges into the
	/// existing one, and every array field is appended to rather than replaced. Reusing a populated
	/// obj therefore grows its arrays.
	/// </summary>
	private static global::Data.LevelData Read(global::Data.LevelData obj, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			if(num==1) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.stage = value;
			} else if(num==2) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// The current item is handed to the Item reader, so two field-2 entries merge into
				// one Item instead of the second replacing the first. Item's Read never returns
				// null, so the assignment below always takes place.
				global::Data.Item oldValue = obj.item;
				// StartSubItem limits the nested Read to the length prefix. Its loop then stops at
				// the sub-item boundary, and EndSubItem returns the reader to the parent's fields.
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Data.Item value = Read(oldValue, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if(value != null) obj.item = value;
			} else if(num==3) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.touchLimit = value;
			} else if(num==4) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// Both repeated-int encodings are accepted. In the unpacked form (wire type
				// Variant) each value has its own header. In the packed form (wire type String) a
				// single length-prefixed header holds a run of varints.
				int[] oldValue = obj.starCondition;
				global::System.Collections.Generic.List<int> value = new global::System.Collections.Generic.List<int>();
				// In the unpacked path, TryReadFieldHeader consumes the next header only when it
				// is field 4 again, so a consecutive run of entries is collected in one pass and
				// anything else is left for the outer loop.
				if(source.WireType != global::ProtoBuf.WireType.String) {
					int fieldNumber = source.FieldNumber;
					do {
						value.Add(source.ReadInt32());
					} while(source.TryReadFieldHeader(fieldNumber));
				} else {
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					// In the packed path, HasSubValue keeps yielding until the sub-item's bytes
					// are used up. A zero-length packed field adds no values.
					while(global::ProtoBuf.ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) {
						value.Add(source.ReadInt32());
					}
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				}
				// New values are appended after any existing ones. Example: an old array {1, 2}
				// plus a run {3} gives a new array of length 3, {1, 2, 3}. Runs split by other
				// fields, such as 4, 4, 3, 4, are joined the same way on the second visit.
				int oldLen = oldValue == null ? 0 : oldValue.Length;
				int[] newValue = new int[oldLen + value.Count];
				if(oldLen != 0) oldValue.CopyTo(newValue, 0);
				value.CopyTo(newValue, oldLen);
				if(newValue != null) obj.starCondition = newValue;
			} else if(num==5) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// Each layer arrives as its own length-delimited entry. Elements are read with a
				// null target, so each one is a new LayerInfo and never merges with an earlier
				// element.
				global::Data.LayerInfo[] oldValue = obj.layerInfo;
				global::System.Collections.Generic.List<global::Data.LayerInfo> value = new global::System.Collections.Generic.List<global::Data.LayerInfo>();
				// The field number captured here drives TryReadFieldHeader, which lets the
				// do-while pick up consecutive field-5 entries without returning to the outer
				// loop.
				int fieldNumber = source.FieldNumber;
				do {
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					global::Data.LayerInfo element = Read(default(global::Data.LayerInfo), source);
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
					value.Add(element);
				} while(source.TryReadFieldHeader(fieldNumber));
				// As with the int arrays, the existing array is copied first and the new elements
				// follow. Neither an existing array nor the List is modified after the copy.
				int oldLen = oldValue == null ? 0 : oldValue.Length;
				global::Data.LayerInfo[] newValue = new global::Data.LayerInfo[oldLen + value.Count];
				if(oldLen != 0) oldValue.CopyTo(newValue, 0);
				value.CopyTo(newValue, oldLen);
				if(newValue != null) obj.layerInfo = newValue;
			} else if(num==6) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// Block entries are gathered exactly like layers, using field 6 and fresh
				// BlockInfo instances.
				global::Data.BlockInfo[] oldValue = obj.blockInfo;
				global::System.Collections.Generic.List<global::Data.BlockInfo> value = new global::System.Collections.Generic.List<global::Data.BlockInfo>();
				int fieldNumber = source.FieldNumber;
				do {
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					global::Data.BlockInfo element = Read(default(global::Data.BlockInfo), source);
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
					value.Add(element);
				} while(source.TryReadFieldHeader(fieldNumber));
				int oldLen = oldValue == null ? 0 : oldValue.Length;
				global::Data.BlockInfo[] newValue = new global::Data.BlockInfo[oldLen + value.Count];
				if(oldLen != 0) oldValue.CopyTo(newValue, 0);
				value.CopyTo(newValue, oldLen);
				if(newValue != null) obj.blockInfo = newValue;
			} else if(num==7) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// Direction entries on field 7 follow the same run-then-append pattern.
				global::Data.DirectionInfo[] oldValue = obj.directionInfo;
				global::System.Collections.Generic.List<global::Data.DirectionInfo> value = new global::System.Collections.Generic.List<global::Data.DirectionInfo>();
				int fieldNumber = source.FieldNumber;
				do {
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					global::Data.DirectionInfo element = Read(default(global::Data.DirectionInfo), source);
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
					value.Add(element);
				} while(source.TryReadFieldHeader(fieldNumber));
				int oldLen = oldValue == null ? 0 : oldValue.Length;
				global::Data.DirectionInfo[] newValue = new global::Data.DirectionInfo[oldLen + value.Count];
				if(oldLen != 0) oldValue.CopyTo(newValue, 0);
				value.CopyTo(newValue, oldLen);
				if(newValue != null) obj.directionInfo = newValue;
			} else if(num==8) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// Mission entries on field 8 follow the same pattern. Each element's own reader
				// skips any of its unknown fields.
				global::Data.MissionInfo[] oldValue = obj.missionInfo;
				global::System.Collections.Generic.List<global::Data.MissionInfo> value = new global::System.Collections.Generic.List<global::Data.MissionInfo>();
				int fieldNumber = source.FieldNumber;
				do {
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					global::Data.MissionInfo element = Read(default(global::Data.MissionInfo), source);
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
					value.Add(element);
				} while(source.TryReadFieldHeader(fieldNumber));
				int oldLen = oldValue == null ? 0 : oldValue.Length;
				global::Data.MissionInfo[] newValue = new global::Data.MissionInfo[oldLen + value.Count];
				if(oldLen != 0) oldValue.CopyTo(newValue, 0);
				value.CopyTo(newValue, oldLen);
				if(newValue != null) obj.missionInfo = newValue;
			} else if(num==9) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// Spawn entries on field 9. Each SpawnInfo read here can itself contain a packed
				// or unpacked cols array.
				global::Data.SpawnInfo[] oldValue = obj.spawnInfo;
				global::System.Collections.Generic.List<global::Data.SpawnInfo> value = new global::System.Collections.Generic.List<global::Data.SpawnInfo>();
				int fieldNumber = source.FieldNumber;
				do {
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					global::Data.SpawnInfo element = Read(default(global::Data.SpawnInfo), source);
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
					value.Add(element);
				} while(source.TryReadFieldHeader(fieldNumber));
				int oldLen = oldValue == null ? 0 : oldValue.Length;
				global::Data.SpawnInfo[] newValue = new global::Data.SpawnInfo[oldLen + value.Count];
				if(oldLen != 0) oldValue.CopyTo(newValue, 0);
				value.CopyTo(newValue, oldLen);
				if(newValue != null) obj.spawnInfo = newValue;
			} else if(num==10) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// rate accepts packed or unpacked input and appends to any existing values,
				// exactly like field 4.
				int[] oldValue = obj.rate;
				global::System.Collections.Generic.List<int> value = new global::System.Collections.Generic.List<int>();
				if(source.WireType != global::ProtoBuf.WireType.String) {
					int fieldNumber = source.FieldNumber;
					do {
						value.Add(source.ReadInt32());
					} while(source.TryReadFieldHeader(fieldNumber));
				} else {
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					while(global::ProtoBuf.ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) {
						value.Add(source.ReadInt32());
					}
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				}
				int oldLen = oldValue == null ? 0 : oldValue.Length;
				int[] newValue = new int[oldLen + value.Count];
				if(oldLen != 0) oldValue.CopyTo(newValue, 0);
				value.CopyTo(newValue, oldLen);
				if(newValue != null) obj.rate = newValue;
			} else if(num==11) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// easyRate follows the same logic on field 11, independently of rate.
				int[] oldValue = obj.easyRate;
				global::System.Collections.Generic.List<int> value = new global::System.Collections.Generic.List<int>();
				if(source.WireType != global::ProtoBuf.WireType.String) {
					int fieldNumber = source.FieldNumber;
					do {
						value.Add(source.ReadInt32());
					} while(source.TryReadFieldHeader(fieldNumber));
				} else {
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					while(global::ProtoBuf.ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) {
						value.Add(source.ReadInt32());
					}
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				}
				int oldLen = oldValue == null ? 0 : oldValue.Length;
				int[] newValue = new int[oldLen + value.Count];
				if(oldLen != 0) oldValue.CopyTo(newValue, 0);
				value.CopyTo(newValue, oldLen);
				if(newValue != null) obj.easyRate = newValue;
			} else if(num==12) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				// Assigned directly. A repeated field 12 overwrites the earlier value, and field
				// 13 behaves the same way.
				obj.magicpotType = value;
			} else if(num==13) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.cobraType = value;
			} else if(num==100) {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				string value = source.ReadString();
				if(value != null) obj.key = value;
			} else {
				if(obj == null) {
					obj = new global::Data.LevelData();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// Unrecognised fields inside a level are skipped, so other levels and the rest of
				// the message still load.
				source.SkipField();
			}
		}
		if(obj == null) {
			obj = new global::Data.LevelData();
			global::ProtoBuf.ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	/// <summary>
	/// LimitCondition writes touchLimit on field 1, while LevelData writes its own touchLimit on
	/// field 3. Field numbers are per message, so neither layout can be reused for the other.
	/// </summary>
	private static void Write(global::Data.LimitCondition @this, global::ProtoBuf.ProtoWriter dest) {
		if(@this.GetType()!=typeof(global::Data.LimitCondition)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.LimitCondition), @this.GetType());
		int touchLimit = @this.touchLimit;
		if(touchLimit != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(touchLimit, dest);
		}
		string key = @this.key;
		if(key != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(key, dest);
		}
	}
	/// <summary>
	/// Reads fields 1 and 100 and skips the rest, using the same lazy creation and empty-input
	/// handling as the other readers.
	/// </summary>
	private static global::Data.LimitCondition Read(global::Data.LimitCondition obj, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			if(num==1) {
				if(obj == null) {
					obj = new global::Data.LimitCondition();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.touchLimit = value;
			} else if(num==100) {
				if(obj == null) {
					obj = new global::Data.LimitCondition();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				string value = source.ReadString();
				if(value != null) obj.key = value;
			} else {
				if(obj == null) {
					obj = new global::Data.LimitCondition();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				source.SkipField();
			}
		}
		if(obj == null) {
			obj = new global::Data.LimitCondition();
			global::ProtoBuf.ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	/// <summary>
	/// Six int fields. Note that blockColor is field 3 here but field 2 in BlockInfo, and
	/// detailType is 4 here but 3 in BlockInfo, so branches cannot be copied between these types
	/// without renumbering.
	/// </summary>
	private static void Write(global::Data.MissionInfo @this, global::ProtoBuf.ProtoWriter dest) {
		if(@this.GetType()!=typeof(global::Data.MissionInfo)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.MissionInfo), @this.GetType());
		int missionType = @this.missionType;
		if(missionType != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(missionType, dest);
		}
		int type = @this.type;
		if(type != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(type, dest);
		}
		int blockColor = @this.blockColor;
		if(blockColor != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(blockColor, dest);
		}
		int detailType = @this.detailType;
		if(detailType != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(detailType, dest);
		}
		int missionCount = @this.missionCount;
		if(missionCount != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(missionCount, dest);
		}
		int blockLife = @this.blockLife;
		if(blockLife != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(blockLife, dest);
		}
	}
	/// <summary>
	/// Each of the six ints is assigned as read, and the last occurrence wins. Other numbers are
	/// skipped.
	/// </summary>
	private static global::Data.MissionInfo Read(global::Data.MissionInfo obj, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			if(num==1) {
				if(obj == null) {
					obj = new global::Data.MissionInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.missionType = value;
			} else if(num==2) {
				if(obj == null) {
					obj = new global::Data.MissionInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.type = value;
			} else if(num==3) {
				if(obj == null) {
					obj = new global::Data.MissionInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.blockColor = value;
			} else if(num==4) {
				if(obj == null) {
					obj = new global::Data.MissionInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.detailType = value;
			} else if(num==5) {
				if(obj == null) {
					obj = new global::Data.MissionInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.missionCount = value;
			} else if(num==6) {
				if(obj == null) {
					obj = new global::Data.MissionInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.blockLife = value;
			} else {
				if(obj == null) {
					obj = new global::Data.MissionInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				source.SkipField();
			}
		}
		if(obj == null) {
			obj = new global::Data.MissionInfo();
			global::ProtoBuf.ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	/// <summary>
	/// Options carries only the key on field 100. The Root writer still emits it as a sub-item even
	/// when the key is null.
	/// </summary>
	private static void Write(global::Data.Options @this, global::ProtoBuf.ProtoWriter dest) {
		if(@this.GetType()!=typeof(global::Data.Options)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.Options), @this.GetType());
		string key = @this.key;
		if(key != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(key, dest);
		}
	}
	/// <summary>
	/// Any non-key field is skipped. A zero-length Options sub-item gives a new Options whose key
	/// is whatever its constructor set.
	/// </summary>
	private static global::Data.Options Read(global::Data.Options obj, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			if(num==100) {
				if(obj == null) {
					obj = new global::Data.Options();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				string value = source.ReadString();
				if(value != null) obj.key = value;
			} else {
				if(obj == null) {
					obj = new global::Data.Options();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				source.SkipField();
			}
		}
		if(obj == null) {
			obj = new global::Data.Options();
			global::ProtoBuf.ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	/// <summary>
	/// Root is the top of the tree. Every nested write is reached from here, except LimitCondition,
	/// which this code writes only when it is serialized directly by its own key. Field numbers
	/// jump from 2 to 10.
	/// </summary>
	private static void Write(global::Data.Root @this, global::ProtoBuf.ProtoWriter dest) {
		if(@this.GetType()!=typeof(global::Data.Root)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.Root), @this.GetType());
		global::Data.LevelData[] levelData = @this.levelData;
		if(levelData != null) {
			// Each non-null level becomes its own field-1 sub-item, and each is serialized in full
			// before the next begins.
			foreach(global::Data.LevelData element in levelData) {
				if(element != null) {
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(element, dest);
					Write(element, dest);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
		global::Data.Achievement[] achievements = @this.achievements;
		if(achievements != null) {
			// Achievements follow the levels on field 2, with the same skipping of null entries.
			foreach(global::Data.Achievement element in achievements) {
				if(element != null) {
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(element, dest);
					Write(element, dest);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
		global::Data.Options options = @this.options;
		if(options != null) {
			// Options, Tutorial and GameData are single nested messages on fields 10, 11 and 12,
			// each skipped entirely when null.
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(10, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(options, dest);
			Write(options, dest);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
		global::Data.Tutorial tutorialdata = @this.tutorialdata;
		if(tutorialdata != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(11, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(tutorialdata, dest);
			Write(tutorialdata, dest);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
		global::Data.GameData gamedata = @this.gamedata;
		if(gamedata != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(12, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(gamedata, dest);
			Write(gamedata, dest);
			global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
		}
	}
	/// <summary>
	/// Merges a Root into obj. The level and achievement arrays are extended, and the three single
	/// children are merged into any instances already present. With a null obj, a fresh Root is
	/// built as the first field arrives.
	/// </summary>
	private static global::Data.Root Read(global::Data.Root obj, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			if(num==1) {
				if(obj == null) {
					obj = new global::Data.Root();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// Levels are read one after another into fresh LevelData objects, each bounded by
				// its own sub-item, and are then appended after any levels already in obj.
				global::Data.LevelData[] oldValue = obj.levelData;
				global::System.Collections.Generic.List<global::Data.LevelData> value = new global::System.Collections.Generic.List<global::Data.LevelData>();
				int fieldNumber = source.FieldNumber;
				do {
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					global::Data.LevelData element = Read(default(global::Data.LevelData), source);
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
					value.Add(element);
				} while(source.TryReadFieldHeader(fieldNumber));
				int oldLen = oldValue == null ? 0 : oldValue.Length;
				global::Data.LevelData[] newValue = new global::Data.LevelData[oldLen + value.Count];
				if(oldLen != 0) oldValue.CopyTo(newValue, 0);
				value.CopyTo(newValue, oldLen);
				if(newValue != null) obj.levelData = newValue;
			} else if(num==2) {
				if(obj == null) {
					obj = new global::Data.Root();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// Achievements gather and append in the same way on field 2.
				global::Data.Achievement[] oldValue = obj.achievements;
				global::System.Collections.Generic.List<global::Data.Achievement> value = new global::System.Collections.Generic.List<global::Data.Achievement>();
				int fieldNumber = source.FieldNumber;
				do {
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					global::Data.Achievement element = Read(default(global::Data.Achievement), source);
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
					value.Add(element);
				} while(source.TryReadFieldHeader(fieldNumber));
				int oldLen = oldValue == null ? 0 : oldValue.Length;
				global::Data.Achievement[] newValue = new global::Data.Achievement[oldLen + value.Count];
				if(oldLen != 0) oldValue.CopyTo(newValue, 0);
				value.CopyTo(newValue, oldLen);
				if(newValue != null) obj.achievements = newValue;
			} else if(num==10) {
				if(obj == null) {
					obj = new global::Data.Root();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// The existing Options is passed in so that repeated field-10 entries merge. When
				// obj.options is null, the callee creates the instance.
				global::Data.Options oldValue = obj.options;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Data.Options value = Read(oldValue, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if(value != null) obj.options = value;
			} else if(num==11) {
				if(obj == null) {
					obj = new global::Data.Root();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// Tutorial merges the same way on field 11.
				global::Data.Tutorial oldValue = obj.tutorialdata;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Data.Tutorial value = Read(oldValue, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if(value != null) obj.tutorialdata = value;
			} else if(num==12) {
				if(obj == null) {
					obj = new global::Data.Root();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// GameData merges the same way on field 12. Because of the value guard, an
				// existing gamedata reference is only ever replaced by a non-null result.
				global::Data.GameData oldValue = obj.gamedata;
				global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
				global::Data.GameData value = Read(oldValue, source);
				global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				if(value != null) obj.gamedata = value;
			} else {
				if(obj == null) {
					obj = new global::Data.Root();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				// Fields such as 3 to 9 are not defined for Root and are skipped.
				source.SkipField();
			}
		}
		if(obj == null) {
			obj = new global::Data.Root();
			global::ProtoBuf.ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	/// <summary>
	/// The field order differs from BlockInfo: detailType is 2 and blockColor is 3 here. max, min,
	/// spawnCount and interval follow on fields 5 to 8, and cols uses the unpacked repeated
	/// encoding on field 9.
	/// </summary>
	private static void Write(global::Data.SpawnInfo @this, global::ProtoBuf.ProtoWriter dest) {
		if(@this.GetType()!=typeof(global::Data.SpawnInfo)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.SpawnInfo), @this.GetType());
		int blockType = @this.blockType;
		if(blockType != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(blockType, dest);
		}
		int detailType = @this.detailType;
		if(detailType != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(detailType, dest);
		}
		int blockColor = @this.blockColor;
		if(blockColor != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(blockColor, dest);
		}
		int blockLife = @this.blockLife;
		if(blockLife != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(blockLife, dest);
		}
		int max = @this.max;
		if(max != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(max, dest);
		}
		int min = @this.min;
		if(min != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(min, dest);
		}
		int spawnCount = @this.spawnCount;
		if(spawnCount != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(7, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(spawnCount, dest);
		}
		int interval = @this.interval;
		if(interval != default(int)) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(8, global::ProtoBuf.WireType.Variant, dest);
			global::ProtoBuf.ProtoWriter.WriteInt32(interval, dest);
		}
		// Every element of cols, zeros included, gets its own field-9 header. A null or empty cols
		// writes nothing.
		int[] cols = @this.cols;
		if(cols != null) {
			foreach(int element in cols) {
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(9, global::ProtoBuf.WireType.Variant, dest);
				global::ProtoBuf.ProtoWriter.WriteInt32(element, dest);
			}
		}
	}
	/// <summary>
	/// Eight scalar branches overwrite, and the cols branch appends. Re-reading into an existing
	/// SpawnInfo therefore leaves the old columns at the front of the array.
	/// </summary>
	private static global::Data.SpawnInfo Read(global::Data.SpawnInfo obj, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			if(num==1) {
				if(obj == null) {
					obj = new global::Data.SpawnInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.blockType = value;
			} else if(num==2) {
				if(obj == null) {
					obj = new global::Data.SpawnInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.detailType = value;
			} else if(num==3) {
				if(obj == null) {
					obj = new global::Data.SpawnInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.blockColor = value;
			} else if(num==4) {
				if(obj == null) {
					obj = new global::Data.SpawnInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.blockLife = value;
			} else if(num==5) {
				if(obj == null) {
					obj = new global::Data.SpawnInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.max = value;
			} else if(num==6) {
				if(obj == null) {
					obj = new global::Data.SpawnInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.min = value;
			} else if(num==7) {
				if(obj == null) {
					obj = new global::Data.SpawnInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.spawnCount = value;
			} else if(num==8) {
				if(obj == null) {
					obj = new global::Data.SpawnInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int value = source.ReadInt32();
				obj.interval = value;
			} else if(num==9) {
				if(obj == null) {
					obj = new global::Data.SpawnInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				int[] oldValue = obj.cols;
				global::System.Collections.Generic.List<int> value = new global::System.Collections.Generic.List<int>();
				// cols accepts both the unpacked run and the packed block. Example: packed bytes
				// 0x4A 0x02 0x01 0x03 give the values {1, 3}.
				if(source.WireType != global::ProtoBuf.WireType.String) {
					int fieldNumber = source.FieldNumber;
					do {
						value.Add(source.ReadInt32());
					} while(source.TryReadFieldHeader(fieldNumber));
				} else {
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
					while(global::ProtoBuf.ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) {
						value.Add(source.ReadInt32());
					}
					global::ProtoBuf.ProtoReader.EndSubItem(token, source);
				}
				// The same copy-then-append step as LevelData's int arrays. An absent old array
				// counts as length 0.
				int oldLen = oldValue == null ? 0 : oldValue.Length;
				int[] newValue = new int[oldLen + value.Count];
				if(oldLen != 0) oldValue.CopyTo(newValue, 0);
				value.CopyTo(newValue, oldLen);
				if(newValue != null) obj.cols = newValue;
			} else {
				if(obj == null) {
					obj = new global::Data.SpawnInfo();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				source.SkipField();
			}
		}
		if(obj == null) {
			obj = new global::Data.SpawnInfo();
			global::ProtoBuf.ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	/// <summary>
	/// Tutorial, like GameData and Options, serializes just the key on field 100.
	/// </summary>
	private static void Write(global::Data.Tutorial @this, global::ProtoBuf.ProtoWriter dest) {
		if(@this.GetType()!=typeof(global::Data.Tutorial)) global::ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(global::Data.Tutorial), @this.GetType());
		string key = @this.key;
		if(key != null) {
			global::ProtoBuf.ProtoWriter.WriteFieldHeader(100, global::ProtoBuf.WireType.String, dest);
			global::ProtoBuf.ProtoWriter.WriteString(key, dest);
		}
	}
	/// <summary>
	/// Only the key is read. Other fields are skipped, and empty input still returns a new
	/// Tutorial.
	/// </summary>
	private static global::Data.Tutorial Read(global::Data.Tutorial obj, global::ProtoBuf.ProtoReader source) {
		int num;
		while((num = source.ReadFieldHeader()) > 0) {
			if(num==100) {
				if(obj == null) {
					obj = new global::Data.Tutorial();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				string value = source.ReadString();
				if(value != null) obj.key = value;
			} else {
				if(obj == null) {
					obj = new global::Data.Tutorial();
					global::ProtoBuf.ProtoReader.NoteObject(obj, source);
				}
				source.SkipField();
			}
		}
		if(obj == null) {
			obj = new global::Data.Tutorial();
			global::ProtoBuf.ProtoReader.NoteObject(obj, source);
		}
		return obj;
	}
	/// <summary>
	/// Array.IndexOf compares Type objects for equality, so subclasses and unlisted types get -1
	/// rather than the key of a base type.
	/// </summary>
	protected override int GetKeyImpl(global::System.Type type) {
		return global::System.Array.IndexOf(knownTypes, type);
	}
	/// <summary>
	/// The key comes from GetKeyImpl, so value is expected to be an instance of knownTypes[key]. A
	/// mismatched value fails at the cast, and a key outside 0 to 12 falls through without writing
	/// anything.
	/// </summary>
	protected override void Serialize(int key, object value, global::ProtoBuf.ProtoWriter dest) {
		switch(key) {
		case 0:
			Write((global::Data.Achievement)value, dest);
			break;
		case 1:
			Write((global::Data.BlockInfo)value, dest);
			break;
		case 2:
			Write((global::Data.DirectionInfo)value, dest);
			break;
		case 3:
			Write((global::Data.GameData)value, dest);
			break;
		case 4:
			Write((global::Data.Item)value, dest);
			break;
		case 5:
			Write((global::Data.LayerInfo)value, dest);
			break;
		case 6:
			Write((global::Data.LevelData)value, dest);
			break;
		case 7:
			Write((global::Data.LimitCondition)value, dest);
			break;
		case 8:
			Write((global::Data.MissionInfo)value, dest);
			break;
		case 9:
			Write((global::Data.Options)value, dest);
			break;
		case 10:
			Write((global::Data.Root)value, dest);
			break;
		case 11:
			Write((global::Data.SpawnInfo)value, dest);
			break;
		case 12:
			Write((global::Data.Tutorial)value, dest);
			break;
		}
	}
	/// <summary>
	/// obj is either null, which asks for a new instance, or an existing object to merge into.
	/// Casting null succeeds, so either case reaches the Read overload. A key outside the table
	/// returns null without touching the reader.
	/// </summary>
	protected override object Deserialize(int key, object obj, global::ProtoBuf.ProtoReader source) {
		switch(key) {
		case 0: return Read((global::Data.Achievement)obj, source);
		case 1: return Read((global::Data.BlockInfo)obj, source);
		case 2: return Read((global::Data.DirectionInfo)obj, source);
		case 3: return Read((global::Data.GameData)obj, source);
		case 4: return Read((global::Data.Item)obj, source);
		case 5: return Read((global::Data.LayerInfo)obj, source);
		case 6: return Read((global::Data.LevelData)obj, source);
		case 7: return Read((global::Data.LimitCondition)obj, source);
		case 8: return Read((global::Data.MissionInfo)obj, source);
		case 9: return Read((global::Data.Options)obj, source);
		case 10: return Read((global::Data.Root)obj, source);
		case 11: return Read((global::Data.SpawnInfo)obj, source);
		case 12: return Read((global::Data.Tutorial)obj, source);
		default: return null;
		}
	}
}
