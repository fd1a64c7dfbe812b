/*
 * Drives the poker table's board: it picks the table skin and logo, lays out up to five community
 * cards in slots at x −140, −70, 0, 70 and 140, and animates them in and out.
 * CURRENT_COMMUNITYCARD_STATE records how far the board has been dealt. The Enable methods advance
 * it, and CollectCard reads it to choose which Disable routine to run, then resets it to PREFLOP.
 * Card lists from callers carry a one-letter marker at index 0 ("T" or "F") and card names from
 * index 1 onward. The table logo is hidden while cards are dealt and shown again when they are
 * collected.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardManager : MonoBehaviour
{
    //Sprite
    public UISprite spriteTableBg;
    public UISprite spriteTableLeft;
    public UISprite spriteTableRight;

    //GameObject
    public GameObject[] objTableLogoList;
    /// <summary>
    /// One slot per board card, indexed 0–4 from left to right; communityCardEffectList is read
    /// with the same index, so slot j and effect j belong together.
    /// </summary>
    public PrefabTableCommunityCardScript[] communityCardList;
    public GameObject[] communityCardEffectList;

    //String
    public string CURRENT_COMMUNITYCARD_STATE = "PREFLOP";

    //int
    public int tableLogoIdx;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Maps a table name to its logo index and sprites; some tables share a background (NORMAL and
    /// PUMPJACK_GOLD both use bg_table0). An unknown name matches no case, so nothing changes and
    /// the logo at the previous tableLogoIdx is activated again. Logos turned on earlier are not
    /// turned off here.
    /// </summary>
    public void SetTableLogo(string tableName) {
        switch (tableName) {
            case "NORMAL":
                tableLogoIdx = 0;
                spriteTableBg.spriteName = "bg_table0";
                spriteTableLeft.spriteName = "table_0";
                spriteTableRight.spriteName = "table_0";
                break;
            case "PUMPJACK_GOLD":
                tableLogoIdx = 1;
                spriteTableBg.spriteName = "bg_table0";
                spriteTableLeft.spriteName = "table_1";
                spriteTableRight.spriteName = "table_1";
                break;
            case "HIGH_ROLLER":
                tableLogoIdx = 2;
                spriteTableBg.spriteName = "bg_table2";
                spriteTableLeft.spriteName = "table_2";
                spriteTableRight.spriteName = "table_2";
                break;
            case "RAMPAGE":
                tableLogoIdx = 3;
                spriteTableBg.spriteName = "bg_table3";
                spriteTableLeft.spriteName = "table_3";
                spriteTableRight.spriteName = "table_3";
                break;
            case "MEGA_STACK":
                tableLogoIdx = 4;
                spriteTableBg.spriteName = "bg_table1";
                spriteTableLeft.spriteName = "table_4";
                spriteTableRight.spriteName = "table_4";
                break;
            case "SHARK":
                tableLogoIdx = 5;
                spriteTableBg.spriteName = "bg_table2";
                spriteTableLeft.spriteName = "table_5";
                spriteTableRight.spriteName = "table_5";
                break;
            case "PUMPJACK_PRO":
                tableLogoIdx = 6;
                spriteTableBg.spriteName = "bg_table3";
                spriteTableLeft.spriteName = "table_6";
                spriteTableRight.spriteName = "table_6";
                break;
        }
        objTableLogoList[tableLogoIdx].SetActive(true);
    }

    /// <summary>
    /// Raises each board card whose name appears in cardList and turns on its effect, then darkens
    /// every card whose isHighlight flag is still false. Example: with board cards A, B, C, D, E
    /// and cardList [B, D], slots 1 and 3 rise and the other three darken. Names that match no slot
    /// are ignored.
    /// </summary>
    public void HighLightCards(List<string> cardList) {
        for (int i = 0; i < cardList.Count; i++) {
            for (int j = 0; j < communityCardList.Length; j++) {
                if (communityCardList[j].cardName.Equals(cardList[i])) {
                    SetHighLight(communityCardList[j]);
                    communityCardEffectList[j].SetActive(true);
                }
            }
        }

        for (int i = 0; i < communityCardList.Length; i++) {
            if (!communityCardList[i].isHighlight) {
                communityCardList[i].DarkenCard();

            }
        }
    }

    /// <summary>
    /// Sets the flag that HighLightCards checks, then moves the card over 0.2 s. The call passes
    /// its current local position and the same point 10 units higher, with no completion callback.
    /// </summary>
    public void SetHighLight(PrefabTableCommunityCardScript card) {
        card.isHighlight = true;

        float moveDuration = 0.2f;
        card.MoveCard(moveDuration, card.transform.localPosition.x, card.transform.localPosition.y, card.transform.localPosition.x, card.transform.localPosition.y + 10f, null);
    }

    /// <summary>
    /// The marker in cardList[0] picks the path. "T" animates the next stage, chosen by list
    /// length: 4 is the marker plus the flop, 5 the turn, 6 the river. "F" places every given card
    /// at once. With any other count or marker nothing happens and cb is not called, and the list
    /// must hold at least one entry. On the animated path cb runs only after the animation ends; on
    /// the "F" path it runs before the cards are placed.
    /// </summary>
    public void DealingCard(List<string> cardList, System.Action cb) {
        objTableLogoList[tableLogoIdx].SetActive(false);
        if (cardList[0].Equals("T")) {
            switch (cardList.Count) {
                case 4:
                    EnableFlop(cardList, cb);
                    break;
                case 5:
                    EnableTurn(cardList, cb);
                    break;
                case 6:
                    EnableRiver(cardList, cb);
                    break;
            }
        }
        else if (cardList[0].Equals("F")) {
            cb();
            EnableCommunityCardNoAnim(cardList);
        }
    }

    /// <summary>
    /// With isAni, the animated teardown matches the stage reached, and PREFLOP has nothing to
    /// remove. Without it, every slot is reset at once. Either way the stage returns to PREFLOP
    /// immediately, before any animation has finished.
    /// </summary>
    public void CollectCard(bool isAni) {
        if (isAni) {
            switch (CURRENT_COMMUNITYCARD_STATE) {
                case "PREFLOP":
                    break;
                case "FLOP":
                    DisableFlop();
                    break;
                case "TURN":
                    DisableTurn();
                    break;
                case "RIVER":
                    DisableRiver();
                    break;
            }
        }
        else {
            DisableCommunityCardNoAnim();
        }

        CURRENT_COMMUNITYCARD_STATE = "PREFLOP";
    }

    /// <summary>
    /// Each later stage fills one more slot. Example: a list of 5 entries (the marker plus four
    /// cards) fills slots 0–3 and leaves the stage at TURN. A list of 3 or fewer entries changes
    /// nothing, not even the stage.
    /// </summary>
    public void EnableCommunityCardNoAnim(List<string> cardList) {
        if (cardList.Count > 3) {
            //For Pocket Card Reconnect
            CURRENT_COMMUNITYCARD_STATE = "FLOP";

            // Slot k takes cardList[k+1] because entry 0 is the marker.
            communityCardList[0].SetCardWithPositioning(cardList[1], -140, 0, true);
            communityCardList[1].SetCardWithPositioning(cardList[2], -70, 0, true);
            communityCardList[2].SetCardWithPositioning(cardList[3], 0, 0, true);
        }

        if (cardList.Count > 4) {
            CURRENT_COMMUNITYCARD_STATE = "TURN";
            communityCardList[3].SetCardWithPositioning(cardList[4], 70, 0, true);
        }

        if (cardList.Count > 5) {
            CURRENT_COMMUNITYCARD_STATE = "RIVER";
            communityCardList[4].SetCardWithPositioning(cardList[5], 140, 0, true);
        }
    }

    /// <summary>
    /// Every slot goes back to card_back at the origin, with its effect turned off, and the logo
    /// returns.
    /// </summary>
    public void DisableCommunityCardNoAnim() {
        for (int i = 0; i < communityCardList.Length; i++) {
            // Every slot's position collapses to 0,0 here; EnableCommunityCardNoAnim sets each x
            // again when it places cards.
            communityCardList[i].SetCardWithPositioning("card_back", 0f, 0f, false);
            communityCardEffectList[i].SetActive(false);
        }
        objTableLogoList[tableLogoIdx].SetActive(true);
    }

    /// <summary>
    /// Slides the three flop cards onto x −140. All the moves share one duration, so only card 0's
    /// move carries the callback chain. After a 0.2 s pause the cards fade one by one in order 0,
    /// 1, 2, then all show card_back and the logo comes back.
    /// </summary>
    public void DisableFlop() {
        float inVisible_duration = 0.1f;
        float move_duration = 0.1f;
        float finish_delay = 0.2f;

        communityCardList[2].MoveCard(move_duration, 0.0f, 0.0f, -140f, 0.0f, null);
        communityCardList[1].MoveCard(move_duration, -70f, 0.0f, -140f, 0.0f, null);
        communityCardList[0].MoveCard(move_duration, -140f, 0.0f, -140f, 0.0f, () => {
            communityCardList[0].DelayCard(finish_delay, () => {
                communityCardList[0].InvisibleCard(inVisible_duration, -140f, 0.0f, 0.0f, 0.0f, () => {
                    communityCardList[1].InvisibleCard(inVisible_duration, -140f, 0.0f, 0.0f, 0.0f, () => {
                        communityCardList[2].InvisibleCard(inVisible_duration, -140f, 0.0f, 0.0f, 0.0f, () => {
                            communityCardList[0].SetCard("card_back");
                            communityCardList[1].SetCard("card_back");
                            communityCardList[2].SetCard("card_back");
                            objTableLogoList[tableLogoIdx].SetActive(true);
                        });
                    });
                });
            });
        });
    }

    /// <summary>
    /// Cards 0, 1 and 2 appear one after another, each ending at x −140 so that they stack there.
    /// Card 1 then slides to −70 and card 2 to 0, spreading out the flop. After a 0.2 s pause, cb
    /// runs and the faces from cardList[1..3] are set, so the list must hold at least four entries.
    /// </summary>
    public void EnableFlop(List<string> cardList, System.Action cb) {
        CURRENT_COMMUNITYCARD_STATE = "FLOP";
        float visible_duration = 0.2f;
        float move_duration = 0.1f;
        float finish_delay = 0.2f;

        communityCardList[0].VisibleCard(visible_duration, 0f, 0f, -140f, 0f, () => {
            communityCardList[1].VisibleCard(visible_duration, 0f, 0f, -140f, 0f, () => {
                communityCardList[2].VisibleCard(visible_duration, 0f, 0f, -140f, 0f, () => {
                    communityCardList[1].MoveCard(move_duration, -140f, 0f, -70f, 0f, () => {
                        communityCardList[2].MoveCard(move_duration, -140f, 0f, 0.0f, 0.0f, () => {

                            communityCardList[2].DelayCard(finish_delay, () => {
                                cb();
                                communityCardList[0].SetCard(cardList[1]);
                                communityCardList[1].SetCard(cardList[2]);
                                communityCardList[2].SetCard(cardList[3]);
                            });
                        });
                    });
                });
            });
        });
    }

    /// <summary>
    /// Works like DisableFlop with the turn card added: four cards slide from their slots to −140,
    /// then fade in order 0–3 before showing card_back.
    /// </summary>
    public void DisableTurn() {
        float inVisible_duration = 0.1f;
        float move_duration = 0.1f;
        float finish_delay = 0.2f;

        communityCardList[3].MoveCard(move_duration, 70, 0f, -140f, 0.0f, null);
        communityCardList[2].MoveCard(move_duration, 0f, 0f, -140f, 0.0f, null);
        communityCardList[1].MoveCard(move_duration, -70f, 0f, -140f, 0.0f, null);
        communityCardList[0].MoveCard(move_duration, -140f, 0f, -140f, 0.0f, () => {
            communityCardList[0].DelayCard(finish_delay, () => {
                communityCardList[0].InvisibleCard(inVisible_duration, -140f, 0.0f, 0.0f, 0.0f, () => {
                    communityCardList[1].InvisibleCard(inVisible_duration, -140f, 0.0f, 0.0f, 0.0f, () => {
                        communityCardList[2].InvisibleCard(inVisible_duration, -140f, 0.0f, 0.0f, 0.0f, () => {
                            communityCardList[3].InvisibleCard(inVisible_duration, -140f, 0.0f, 0.0f, 0.0f, () => {
                                communityCardList[0].SetCard("card_back");
                                communityCardList[1].SetCard("card_back");
                                communityCardList[2].SetCard("card_back");
                                communityCardList[3].SetCard("card_back");
                                objTableLogoList[tableLogoIdx].SetActive(true);
                            });
                        });
                    });
                });
            });
        });
    }

    /// <summary>
    /// Only card 3 animates, appearing toward x 70. After the pause, the faces of slots 0–3 are all
    /// set again from cardList[1..4], so the list needs five entries and the flop faces are applied
    /// again too.
    /// </summary>
    public void EnableTurn(List<string> cardList, System.Action cb) {
        CURRENT_COMMUNITYCARD_STATE = "TURN";
        float visible_duration = 0.2f;
        float move_duration = 0.1f;
        float finish_delay = 0.2f;

        communityCardList[3].VisibleCard(visible_duration, 0f, 0f, 70f, 0f, () => {
            communityCardList[3].DelayCard(finish_delay, () => {
                cb();
                communityCardList[0].SetCard(cardList[1]);
                communityCardList[1].SetCard(cardList[2]);
                communityCardList[2].SetCard(cardList[3]);
                communityCardList[3].SetCard(cardList[4]);
            });
        });
    }

    /// <summary>
    /// Unlike the flop and turn teardowns, this one first turns off every effect and brightens
    /// every card, undoing what HighLightCards did. It then slides all five cards to −140 over 0.2
    /// s (the others use 0.1 s) and fades them in order, ending with card_back and all effects off.
    /// </summary>
    public void DisableRiver() {
        float inVisible_duration = 0.1f;
        float move_duration = 0.2f;
        float finish_delay = 0.2f;

        for (int i = 0; i < communityCardList.Length; i++) {
            communityCardEffectList[i].SetActive(false);
            communityCardList[i].BrightenCard();
        }

        communityCardList[4].MoveCard(move_duration, 140.0f, 0.0f, -140f, 0.0f, null);
        communityCardList[3].MoveCard(move_duration, 70.0f, 0f, -140f, 0.0f, null);
        communityCardList[2].MoveCard(move_duration, 0f, 0f, -140f, 0.0f, null);
        communityCardList[1].MoveCard(move_duration, -70f, 0f, -140f, 0.0f, null);
        communityCardList[0].MoveCard(move_duration, -140f, 0f, -140f, 0.0f, () => {
            communityCardList[0].DelayCard(finish_delay, () => {
                communityCardList[0].InvisibleCard(inVisible_duration, -140f, 0.0f, 0.0f, 0.0f, () => {
                    communityCardList[1].InvisibleCard(inVisible_duration, -140f, 0.0f, 0.0f, 0.0f, () => {
                        communityCardList[2].InvisibleCard(inVisible_duration, -140f, 0.0f, 0.0f, 0.0f, () => {
                            communityCardList[3].InvisibleCard(inVisible_duration, -140f, 0.0f, 0.0f, 0.0f, () => {
                                communityCardList[4].InvisibleCard(inVisible_duration, -140f, 0.0f, 0.0f, 0.0f, () => {
                                    for (int i = 0; i < communityCardList.Length; i++) {
                                        communityCardList[i].SetCard("card_back");
                                        communityCardEffectList[i].SetActive(false);
                                    }
                                    objTableLogoList[tableLogoIdx].SetActive(true);
                                });
                            });
                        });
                    });
                });
            });
        });
    }

    /// <summary>
    /// Card 4 appears toward x 140. After the pause, cb runs and all five faces are set from
    /// cardList[1..5], so six entries are needed.
    /// </summary>
    public void EnableRiver(List<string> cardList, System.Action cb) {
        CURRENT_COMMUNITYCARD_STATE = "RIVER";
        float visible_duration = 0.2f;
        float move_duration = 0.1f;
        float finish_delay = 0.2f;

        communityCardList[4].VisibleCard(visible_duration, 0f, 0f, 140f, 0f, () => {
            communityCardList[4].DelayCard(finish_delay, () => {
                cb();
                communityCardList[0].SetCard(cardList[1]);
                communityCardList[1].SetCard(cardList[2]);
                communityCardList[2].SetCard(cardList[3]);
                communityCardList[3].SetCard(cardList[4]);
                communityCardList[4].SetCard(cardList[5]);
            });
        });
    }
}
