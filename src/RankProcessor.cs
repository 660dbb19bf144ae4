/*
 * Turns four ranking packets into UI calls. The full PVP and PVE rankings go to ShowRankUI, and
 * the player's own standing goes to SetMyData; true marks the PVP calls and false the PVE ones.
 */
using UnityEngine;
using System.Collections;

public class RankProcessor : GeneralProcessor {
    protected override void InitEventMap() {
    }

    protected override void InitProtocolMap() {
        m_ProtocolMap["SC_PVPRANK"] = new ProtocolHandler(ON_SC_PVPRANK);
        m_ProtocolMap["SC_PVPRANK_MY"] = new ProtocolHandler(ON_PVPRANK_MY);
        m_ProtocolMap["SC_PVERANK"] = new ProtocolHandler(ON_SC_PVERANK);
        m_ProtocolMap["SC_PVERANK_MY"] = new ProtocolHandler(ON_SC_PVERANK_MY);
    }

    // 竞技场排行
    private void ON_SC_PVPRANK(Hashtable GPakcet) {
        // as ArrayList yields null for a missing key or a value of another type, and that null is
        // passed on to the UI.
        ArrayList ranks = GPakcet["RANKS"] as ArrayList;
        ArrayList heroes = GPakcet["HERO"] as ArrayList;
        ArrayList rewards = GPakcet["REWARD"] as ArrayList;
        UIMng.SELF.ShowRankUI(ranks, heroes, rewards, true);
    }

    // 竞技场自己的排名
    private void ON_PVPRANK_MY(Hashtable GPakcet) {
        // Each of these fields must be present and integral; a missing key or non-numeric text
        // throws before SetMyData runs.
        int myRank = int.Parse(GPakcet["MYRANK"].ToString());
        int score = int.Parse(GPakcet["SCORE"].ToString());
        int restTime = int.Parse(GPakcet["RTIME"].ToString());
        UIMng.SELF.SetMyData(myRank, score, restTime, true);
    }

    // 试炼排行
    private void ON_SC_PVERANK(Hashtable GPakcet) {
        ArrayList ranks = GPakcet["RANKS"] as ArrayList;
        ArrayList heroes = GPakcet["HERO"] as ArrayList;
        ArrayList rewards = GPakcet["REWARD"] as ArrayList;
        UIMng.SELF.ShowRankUI(ranks, heroes, rewards, false);
    }

    // 试炼自己的排名
    private void ON_SC_PVERANK_MY(Hashtable GPakcet) {
        int myRank = int.Parse(GPakcet["MYRANK"].ToString());
        int score = int.Parse(GPakcet["SCORE"].ToString());
        int restTime = int.Parse(GPakcet["RTIME"].ToString());
        UIMng.SELF.SetMyData(myRank, score, restTime, false);
    }
}
