/*
 * Routes a record read to the template type named by a string. The caller passes a positioned
 * BinaryReader and a type name, and the matching static Read decodes one record and advances the
 * reader past it. The result comes back typed as object, so the caller must cast it to the type it
 * asked for. A new template type becomes readable through this entry point only once a case is
 * added for it here.
 */
using System.IO;

public class TemplateParser
{
	/// <summary>
	/// typeName must match a case label exactly, including letter case, because a C# string switch
	/// uses ordinal comparison. For example, "TreasureBoxtemplate" matches, but
	/// "TreasureBoxTemplate" falls through to the default branch.
	/// </summary>
	public static object Read(BinaryReader reader, string typeName)
	{
		// Each case only forwards to one type's Read, so that type, not this switch, defines the
		// record's byte layout. A null typeName also reaches the default branch.
		switch (typeName)
		{
		case "RealTimeValueTemplate":
			return RealTimeValueTemplate.Read(reader);
		case "SoundTemplate":
			return SoundTemplate.Read(reader);
		case "CameraTemplate":
			return CameraTemplate.Read(reader);
		case "CareerTemplate":
			return CareerTemplate.Read(reader);
		case "MaiMaiMaimentTemplate":
			return MaiMaiMaimentTemplate.Read(reader);
		case "MapTemplate":
			return MapTemplate.Read(reader);
		case "SceneItemTemplate":
			return SceneItemTemplate.Read(reader);
		case "EnterportTemplate":
			return EnterportTemplate.Read(reader);
		case "NpcTemplate":
			return NpcTemplate.Read(reader);
		case "ModelReuseTemplate":
			return ModelReuseTemplate.Read(reader);
		case "WordsFilterTemplate":
			return WordsFilterTemplate.Read(reader);
		case "ItemTemplate":
			return ItemTemplate.Read(reader);
		case "AvatarTemplate":
			return AvatarTemplate.Read(reader);
		case "EquipTemplate":
			return EquipTemplate.Read(reader);
		case "EquipQualityTemplate":
			return EquipQualityTemplate.Read(reader);
		case "EquipTransferTemplate":
			return EquipTransferTemplate.Read(reader);
		case "SkillTemplate":
			return SkillTemplate.Read(reader);
		case "SkillDataTemplate":
			return SkillDataTemplate.Read(reader);
		case "SkillSlotTemplate":
			return SkillSlotTemplate.Read(reader);
		case "SkillUpgradeTemplate":
			return SkillUpgradeTemplate.Read(reader);
		case "EquipStrengthenTemplate":
			return EquipStrengthenTemplate.Read(reader);
		case "SuitTemplate":
			return SuitTemplate.Read(reader);
		case "ClothTemplate":
			return ClothTemplate.Read(reader);
		case "GoodsTemplate":
			return GoodsTemplate.Read(reader);
		case "DyeColorsTemplate":
			return DyeColorsTemplate.Read(reader);
		case "SystemOpenTemplate":
			return SystemOpenTemplate.Read(reader);
		case "DyeModelTemplate":
			return DyeModelTemplate.Read(reader);
		case "BagTemplate":
			return BagTemplate.Read(reader);
		case "SkillDisplayTemplate":
			return SkillDisplayTemplate.Read(reader);
		case "ChatChannelTemplate":
			return ChatChannelTemplate.Read(reader);
		case "ChatChannelAreaTemplate":
			return ChatChannelAreaTemplate.Read(reader);
		case "TreasureBoxtemplate":
			return TreasureBoxtemplate.Read(reader);
		case "TreasureExperiencetemplate":
			return TreasureExperiencetemplate.Read(reader);
		case "DropsTemplate":
			return DropsTemplate.Read(reader);
		case "AnnouncementTemplate":
			return AnnouncementTemplate.Read(reader);
		case "GrowTemplate":
			return GrowTemplate.Read(reader);
		case "MailTemplate":
			return MailTemplate.Read(reader);
		case "FightConfigTemplate":
			return FightConfigTemplate.Read(reader);
		case "UnlockSkillTemplate":
			return UnlockSkillTemplate.Read(reader);
		case "FightBuffDisplayTemplate":
			return FightBuffDisplayTemplate.Read(reader);
		case "GuideSystemTemplate":
			return GuideSystemTemplate.Read(reader);
		case "GuidePanelLayerTemplate":
			return GuidePanelLayerTemplate.Read(reader);
		case "GuideNpcTemplate":
			return GuideNpcTemplate.Read(reader);
		case "GuideNpcTalkTemplate":
			return GuideNpcTalkTemplate.Read(reader);
		case "GuideBattleNpcTalkTemplate":
			return GuideBattleNpcTalkTemplate.Read(reader);
		case "ArenaStageTemplate":
			return ArenaStageTemplate.Read(reader);
		case "FightBuffTemplate":
			return FightBuffTemplate.Read(reader);
		// An unrecognised name returns null without touching the reader. Its position stays
		// unchanged, and the bytes of that record are still unread.
		default:
			return null;
		}
	}
}
