/*
 * Describes NPC dialogue: TalkBase holds one line's speaker, text, model and placement, Talk adds
 * an optional callback that builds the text from a talk id, and NpcTalk groups lines with a finish
 * callback and an NPC id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NpcTalkConst
{
    public class TalkBase
    {
        public string name { get; set; }
        public string text { get; set; }
        public int modelId { get; set; }
        public Color[] colors { get; set; }
        public string animation { get; set; }
        public Vector3 pos { get; set; }
        public Vector3 rot { get; set; }
        public Vector3 scale { get; set; }
        public int npcId { get; set; }
        public float intervalUpdateTime = 0;
        public TalkBase()
        {
            animation = "CommonState.idle";
        }

        public virtual string GetText()
        {
            return text;
        }
        public bool showMask { get; set; }
    }
    public class Talk : TalkBase
    {
        public Func<int, string> UpdateText;
        /// <summary>
        /// This is an overload, not an override, so GetText() called through a TalkBase reference
        /// returns the stored text and never runs UpdateText.
        /// </summary>
        public string GetText(int TalkUID)
        {
            if (UpdateText != null)
            {
                return UpdateText(TalkUID);
            }

            return text;
        }
    }
    public struct NpcTalk
    {
        public List<Talk> conversation;

        public Action OnFinish;

        public int NpcId;
    }
}
