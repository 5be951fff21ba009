/*
 * Holds the four player cards of a cup contest room. Awake clones them from the "cardPrefab" child
 * into the "cards" grid and numbers them 1 to 4. UpdatePlayers refills them from the injected
 * model's player list. Model injection and chat content are forwarded to every card.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;
using Interface.Base;
using pb;

public class CupContestRoom : CupContestBaseInjectView
{
    List<CupContestPlayerCard> mPlayerCards = new List<CupContestPlayerCard>();

    const int CARD_NUM = 4;

    void Awake()
    {
        GameObject go = Find("cardPrefab");
        UIGrid grid = Find<UIGrid>("cards");
        for (int i = 0; i < CARD_NUM; i++)
        {
            GameObject newGo = GameUITools.AddNewChild(grid.gameObject, go);
            var cupContestPlayerCard = NGUITools.AddMissingComponent<CupContestPlayerCard>(newGo);
            // `i + +1` is i + 1, so the card indexes run from 1 to 4.
            cupContestPlayerCard.index = i + +1;
            mPlayerCards.Add(cupContestPlayerCard);
        }
        grid.repositionNow = true;
        grid.Reposition();
        // The template is hidden after cloning, so only the four copies stay visible.
        go.SetActive(false);
    }

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    public void UpdatePlayers()
    {
        if (mCupContestModel == null || mCupContestModel.players == null)
            return;
        for (int i = 0; i < mPlayerCards.Count; i++)
        {
            // Every card is reset first, so slots past the player count stay empty; with 2
            // players, cards 3 and 4 remain empty.
            mPlayerCards[i].SetEmpty(true);
            if (i < mCupContestModel.players.Count)
                mPlayerCards[i].SetData(mCupContestModel.players[i]);
        }
    }

    public void AddChatContent(long uid, ChatRichText richText)
    {
        // The same uid and rich text are passed to all four cards.
        for (int i = 0; i < mPlayerCards.Count; ++i)  //不同玩家的头像有不同的ChatContainer
            mPlayerCards[i].ShowChatContent(uid, richText);
    }    

    public override void InjectOtherModels(List<IModel> modelsI)
    {
        base.InjectOtherModels(modelsI);
        // Reaches only the cards already created in Awake.
        for (int i = 0; i < mPlayerCards.Count; i++)
            mPlayerCards[i].InjectOtherModels(modelsI);
    }


}
