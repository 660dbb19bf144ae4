/*
 * Plays a frame-by-frame sprite animation on this object's SpriteRenderer and places its parent
 * transform over a followed object or a fixed point. Play starts a coroutine that restarts itself,
 * showing one frame per step and deciding by PLAY_TYPE what follows the last frame; Stop ends it.
 * While a followed object is set, LateUpdate copies that object's position and the sign of its x
 * scale onto this object's parent every frame.
 */
using UnityEngine;
using System.Collections;

public class SpriteMng : MonoBehaviour
{
    public enum PLAY_TYPE
    {
        LOOP,               // 계속 반복되는 애니메이션
        ONCE,               // 한번 하는 애니메이션
        CONTINUE,           // 애니메이션의 마지막 프레임 계속 유지
        LOOP_SELECT,        // 계속 반복되는 애니메이션, 반복하는 프레임 지정
    }

    public Sprite[] sprites;
    public float framesPerSecond;

    private SpriteRenderer spriteRenderer;

    public PLAY_TYPE m_Type;

    /// <summary>
    /// Frame that LOOP_SELECT jumps back to after the last frame.
    /// </summary>
    public int m_RepeatIndex = 0;

    private int index = 0;

    private GameObject m_ParentGo;

    /// <summary>
    /// Gates LateUpdate: cleared by Stop and set by either Play.
    /// </summary>
    private bool m_bUpdate;

    void Start()
    {
    }

    public void Stop()
    {
        m_bUpdate = false;

        // The string form matches the StartCoroutine("SwitchSprite") calls, and stops the running
        // step of the chain.
        StopCoroutine("SwitchSprite");
    }

    public void Play(GameObject go)
    {
        m_bUpdate = true;
        m_ParentGo = go;

        index = 0;
        gameObject.SetActive(true);

        spriteRenderer = GetComponent<SpriteRenderer>();
        StartCoroutine("SwitchSprite");
    }

    /// <summary>
    /// Places the parent once at vPos. m_ParentGo is null, so LateUpdate does not move it
    /// afterwards.
    /// </summary>
    public void Play(Vector3 vPos, Vector3 vlocalScale)
    {
        m_bUpdate = true;
        m_ParentGo = null;

        index = 0;
        gameObject.SetActive(true);

        spriteRenderer = GetComponent<SpriteRenderer>();

        transform.parent.position = vPos;
        Vector3 vScale = transform.parent.localScale;
        // Only the sign of vlocalScale.x matters and the parent keeps its own magnitude: a parent
        // x scale of 1.5 becomes -1.5 for a negative incoming x, and 1.5 otherwise.
        if (vlocalScale.x < 0.0f)
        {
            // 몹스킬
            vScale.x = Mathf.Abs(vScale.x);
            vScale.x = -vScale.x;
        }
        else
        {
            // 내 스킬
            vScale.x = Mathf.Abs(vScale.x);
        }
        transform.parent.localScale = vScale;


        StartCoroutine("SwitchSprite");
    }

    void LateUpdate()
    {
        if (m_bUpdate == false)
            return;

        if (m_ParentGo != null)
        {
            Vector3 pos = m_ParentGo.transform.position;
            transform.parent.position = pos;

            Vector3 vScale = transform.parent.localScale;
            if (m_ParentGo.transform.localScale.x < 0.0f)
            {
                // 몹스킬
                vScale.x = Mathf.Abs(vScale.x);
                vScale.x = -vScale.x;
            }
            else
            {
                // 내 스킬
                vScale.x = Mathf.Abs(vScale.x);
            }
            transform.parent.localScale = vScale;
        }    
    }

    /// <summary>
    /// Each step shows sprites[index] and advances it, then applies the end rule for m_Type. With 4
    /// frames and LOOP_SELECT at m_RepeatIndex 2, the frames shown are 0, 1, 2, 3, 2, 3, and so on.
    /// </summary>
    IEnumerator SwitchSprite()
    {
        spriteRenderer.sprite = sprites[index];
        if(index < sprites.Length)
            index++;

        switch (m_Type)
        {
            case PLAY_TYPE.LOOP:
                if (index >= sprites.Length)
                {
                    index = 0;
                }
                break;
            case PLAY_TYPE.ONCE:
                if (index >= sprites.Length)
                {
                    StopCoroutine("SwitchSprite");

                    // ONCE returns the parent to the object pool and hides this object after the
                    // last frame.
                    ObjectMng.PoolDespawn(transform.parent.transform);
                    gameObject.SetActive(false);
                    yield break;
                }
                break;
            case PLAY_TYPE.CONTINUE:
                if (index >= sprites.Length)
                {
                    index = (sprites.Length - 1);
                }
                break;
            case PLAY_TYPE.LOOP_SELECT:
                if (index >= sprites.Length)
                {
                    index = m_RepeatIndex;
                }
                break;


        }

        



        // Waits framesPerSecond seconds, then starts a fresh coroutine for the next frame instead
        // of looping.
        yield return new WaitForSeconds(framesPerSecond);
        StartCoroutine("SwitchSprite");
    }
}
