/*
 * Turns each pointer press into the hero's jump or move, chosen by the hero type read once in
 * Start. Ground contact is found by a line cast from the hero to its foot transform, checked
 * against the "Floor" layer. The frog gets two jumps per landing and the horse woman one. Flappy
 * jumps on every press, and the magician teleports upward only while grounded.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.Analytics;

public class InputController : MonoBehaviour, IPointerDownHandler
{
    Transform mHero;
    string mHeroType;
    //跳跃连起
    int jumpTimes = 2;

    //人物脚底
    Transform v_foot;

    //处理魔法师大小改变
    Vector2 heroSize;

    //青蛙是否在地上
    bool IsGround;

    //跳跃速度力量
    private Vector2 jumpVelocity;

    //处理触屏
    private Vector2 last_Pos;
    private Vector2 currect_Pos;

    //魔法师跳跃特效
    private GameObject effect_magicianJump;

    private void Start()
    {
        mHero = MonoSingleton<LevelManager>.Instance.TheHero;
        // The string form of the hero's type must equal one of the case labels in OnPointerDown.
        // Any other value makes a press do nothing.
        mHeroType = MonoSingleton<LevelManager>.Instance.TheHero.GetComponent<PlayerController>().heroType.ToString();

        v_foot = MonoSingleton<LevelManager>.Instance.TheHero_V_foot;

        heroSize = mHero.localScale;
        // The jump sets the upward speed to 9 units per second. Horizontal speed is set to zero,
        // not added to.
        jumpVelocity = new Vector2(0, 9);

        //效果
        effect_magicianJump = Resources.Load("effect/effect_magicianJump") as GameObject;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        switch (mHeroType)
        {
            //青蛙王子
            case "frog":
                // The line cast hits only colliders on the "Floor" layer, because 1 << layer index
                // builds a single-layer mask.
                IsGround = Physics2D.Linecast(mHero.position, v_foot.position, 1 << LayerMask.NameToLayer("Floor"));
                if (IsGround)
                {
                    // A landing resets the count to 2, and this press uses one, leaving one jump
                    // in the air.
                    jumpTimes = 2;
                }

                if (jumpTimes > 0)
                {
                    jumpTimes--;
                    mHero.GetComponent<Rigidbody2D>().velocity = jumpVelocity;
                    AudioController.Play("jump");
                }

                break;
            //肥嘟嘟
            case "flappy":
                // No ground check or counter, so every press sets the upward speed again.
                mHero.GetComponent<Rigidbody2D>().velocity = jumpVelocity;
                AudioController.Play("jump");
                break;
            //黑猫法师
            case "magician":
                IsGround = Physics2D.Linecast(mHero.position, v_foot.position, 1 << LayerMask.NameToLayer("Floor"));
                if (IsGround)
                {
                    // Moves the hero 3.2 units straight up at once, without physics, and spawns
                    // the jump effect at the new spot.
                    mHero.Translate(0, 3.2f, 0);
                    Instantiate(effect_magicianJump, mHero.position, Quaternion.Euler(270, 0, 0));

                    Sequence magicianJump = DOTween.Sequence();
                    magicianJump.Append(mHero.DOScale(Vector2.zero, 0.02f));
                    // The hero shrinks to zero in 0.02s, waits about 0.2s, then returns to its
                    // Start scale in 0.05s. The move targets the position already reached, so it
                    // acts only as a pause.
                    magicianJump.Append(mHero.DOMove(mHero.position, 0.2f));
                    magicianJump.Append(mHero.DOScale(heroSize, 0.05f));

                    AudioController.Play("magicianJump");
                }

                break;
            //菊花骑士
            case "horseWoman":
                IsGround = Physics2D.Linecast(mHero.position, v_foot.position, 1 << LayerMask.NameToLayer("Floor"));
                if (IsGround)
                {
                    // The horse woman gets one jump per landing.
                    jumpTimes = 1;
                }

                if (jumpTimes > 0)
                {
                    jumpTimes--;
                    // Uses the Rigidbody2D found on the hero or its children, with a stronger
                    // launch speed of 12.
                    mHero.GetComponentInChildren<Rigidbody2D>().velocity = new Vector2(0, 12);
                    AudioController.Play("jump");
                }
                break;
            default:
                break;
        }
    }
}
