// Stands in for the game server: the system settings module (gift codes, refusing cup contest invites).
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using pb;

namespace GameServer
{
    public partial class Role
    {
        public int RefuseCup;   // 1: the role refuses cup contest invites
        public readonly HashSet<string> GiftBatches = new HashSet<string>();   // the batches the role took a code of
        public DateTime GiftCodeCd;   // no code is looked at before this (set by a wrong code)
    }

    public partial class Session
    {
        // A batch of gift codes: each code is taken once on the server, a role takes one code of a batch, within the batch's
        // days; the reward is ItemTemplate ids with their amounts, sent as the attachments of a mail.
        class GiftBatch
        {
            public string Name;
            public DateTime First, Last;
            public string[] Codes;
            public int[] Reward;   // id, amount, id, amount ...
        }

        static readonly GiftBatch[] Gifts = {
            new GiftBatch { Name = "新手礼包", First = new DateTime(2016, 1, 1), Last = new DateTime(2099, 12, 31),
                Codes = new[] { "XINSHOU01", "XINSHOU02", "XINSHOU03" }, Reward = new[] { 1, 100, 3, 1000, 30001, 5 } },
            new GiftBatch { Name = "开服礼包", First = new DateTime(2016, 1, 1), Last = new DateTime(2016, 12, 31),
                Codes = new[] { "KAIFU2016" }, Reward = new[] { 1, 500 } }
        };
        const int WrongCodeCdSeconds = 3;
        const int GiftMail = 3;   // MailTemplate 礼包兑换: {0} the batch's name

        bool HandleSettings(int cmd, Stream body)
        {
            switch (cmd)
            {
                case 12400: RedeemGift(Serializer.Deserialize<cs_12400>(body).gift_code); return true;
                case 13013:
                    inGame.RefuseCup = Serializer.Deserialize<cs_13013>(body).is_refuse == 1 ? 1 : 0;
                    SendRefuseCup();
                    return true;
                default: return false;
            }
        }

        // Also pushed when the role enters the game.
        void SendRefuseCup()
        {
            Send(13013, new sc_13013 { is_refuse = inGame.RefuseCup });
        }

        void RedeemGift(string code)
        {
            code = (code ?? "").Trim();
            GiftBatch batch = Array.Find(Gifts, b => Array.IndexOf(b.Codes, code) >= 0);
            sc_12400 sc = new sc_12400();
            if (code.Length == 0) sc.ret = sc_12400.ERROR_CODE.EMPTY;
            else if (DateTime.Now < inGame.GiftCodeCd) sc.ret = sc_12400.ERROR_CODE.CD;
            else if (batch == null)
            {
                sc.ret = (sc_12400.ERROR_CODE)6;   // 序列号无效
                inGame.GiftCodeCd = DateTime.Now.AddSeconds(WrongCodeCdSeconds);
            }
            else if (DateTime.Today < batch.First || DateTime.Today > batch.Last) sc.ret = sc_12400.ERROR_CODE.USEDAYERROR;
            else if (server.UsedGiftCodes.Contains(code)) sc.ret = sc_12400.ERROR_CODE.USED1;
            else if (inGame.GiftBatches.Contains(batch.Name)) sc.ret = sc_12400.ERROR_CODE.USED2;
            else
            {
                server.UsedGiftCodes.Add(code);
                inGame.GiftBatches.Add(batch.Name);
                List<award_info> awards = new List<award_info>();
                for (int i = 0; i < batch.Reward.Length; i += 2)
                    awards.Add(new award_info { template_id = batch.Reward[i], amount = batch.Reward[i + 1] });
                SendMail(inGame, GiftMail, awards, batch.Name);
                sc.ret = sc_12400.ERROR_CODE.SUCCESS;
            }
            Send(12400, sc);
        }
    }
}
