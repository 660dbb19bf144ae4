/*
 * Holds the last completion request for each kind of finished battle (adventure, infinite dungeon,
 * transcendence dungeon, PVE invasion and PVP invasion) so that it can be sent again. The
 * component is found in the scene on first use, its slots are emptied in Awake, and ReSendPacket
 * resends at most one stored request through ConnectMng, checking the slots in a fixed order.
 */
using UnityEngine;

public class PacketLossMng : MonoBehaviour
{
    private static PacketLossMng instance;

    public CS_FINISHVENTURE pk_finish_venture = null;                       //모험 완료 응답//
    public CS_INFINITE_RESULT pk_finish_infinite = null;                    //무한 던전 완료 응답//
    public CS_FINISHSUPERVENTURE pk_finish_super_venture = null;            //초월 던전 완료 응답//
    public CS_INVADE_PVE_RESULT pk_pve_result = null;                       //PVE 침공 완료 응답//
    public CS_ATTACK_RESULT pk_attack_result = null;                        //PVP 침공 완료 응답//

    // 타입 추가 - 계산값 체크용//
    public GAMETYPE.GameType type;

    /// <summary>
    /// Finds the scene's component on the first call and caches it. If none is active, it logs an
    /// error and returns null.
    /// </summary>
    public static PacketLossMng GetInstance()
    {
        if (!instance)
        {
			instance = (PacketLossMng) FindObjectOfType(typeof(PacketLossMng));
            if (!instance)
                Debug.LogError("There needs to be one active PacketLossMng script on a GameObject in your scene.");
        }
        return instance;
    }

    private void Awake()
    {
        pk_finish_venture = null;
        pk_finish_infinite = null;
        pk_finish_super_venture = null;
        pk_pve_result = null;
        pk_attack_result = null;
    }

    //재 전송 확인 작업//
    public bool ReSendPacket()
    {
        // Nothing is resent while the title view is showing, and the caller gets false as if no
        // request were stored.
        if (SceneMng.GetInstance().IsViewTitle())
        {
            return false;
        }

        bool bReSend = false;

        //모험////////////////
        if (pk_finish_venture != null)
        {
            ConnectMng.GetInstance().SendPacket(pk_finish_venture, "SC_FINISHVENTURE");
            bReSend = true;
        }
        /////////////////////
        //무한////////////////
        else if (pk_finish_infinite != null)
        {
            ConnectMng.GetInstance().SendPacket(pk_finish_infinite, "SC_INFINITE_RESULT");
            bReSend = true;
        }
        /////////////////////
        //초월////////////////
        else if (pk_finish_super_venture != null)
        {
            ConnectMng.GetInstance().SendPacket(pk_finish_super_venture, "SC_FINISHSUPERVENTURE");
            bReSend = true;
        }
        /////////////////////
        //PVE 침공////////////////
        else if (pk_pve_result != null)
        {
            ConnectMng.GetInstance().SendPacket(pk_pve_result, "SC_INVADE_PVE_RESULT");
            bReSend = true;
        }
        /////////////////////
        //PVP 침공////////////////
        else if (pk_attack_result != null)
        {
            ConnectMng.GetInstance().SendPacket(pk_attack_result, "SC_ATTACK_RESULT");
            bReSend = true;
        }
        /////////////////////
        return bReSend;
    }
}
