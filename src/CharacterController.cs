/*
 * Drives a 2D character. Each direction method sets a unit command, plays the walk animation and
 * sets the velocity, and Update ends the walk once physics brings the velocity to zero. Take and
 * Drop tween a tagged item onto and off sprite animation node 0, and LateUpdate keeps a held item
 * pinned to that node. OpenDoor and Speak show text in a balloon that DOTween sequences animate.
 */
using ELLATRA;
using DG.Tweening;
using PowerTools;
using TMPro;
using UnityEngine;


public class CharacterController : MonoBehaviour
{
    [SerializeField]
    private float speed;

    [SerializeField]
    private GameObject baloon;

    [SerializeField]
    private TMP_Text speach;

    new private Rigidbody2D rigidbody2D;

    private SpriteAnimController spriteAnimController;
    private Vector2 command = Vector2.zero;
    private bool isWalkimg = false;
    private bool isHoldingItem = false;
    private SpriteAnimNodes spriteAnimNodes;

    private GameObject item;

    private void Awake()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
        spriteAnimController = GetComponent<SpriteAnimController>();
        spriteAnimNodes = GetComponent<SpriteAnimNodes>();
    }

    private void Update()
    {
        // A zero velocity while still marked as walking runs Stop, which resets the command and
        // plays animation index 0.
        if (isWalkimg && rigidbody2D.velocity == Vector2.zero)
        {
            Stop();
        }
    }

    private void LateUpdate()
    {
        // Runs after animation has updated, so the held item follows node 0's pose for this frame.
        if (item != null && isHoldingItem)
        {
            spriteAnimNodes.SetTransformFromNode(item.transform,0);
        }
    }

    public void Move()
    {
        // Commands are unit vectors, so this check only filters out the zero command; for example
        // GoRight gives magnitude 1 and a velocity of (speed, 0).
        if (command.magnitude > 0.1)
        {
            rigidbody2D.velocity = new Vector2(command.x * speed, command.y * speed);
            isWalkimg = true;

            if (command.x != 0)
                transform.localScale = new Vector3(command.x > 0 ? 1 : -1, 1, 1);
        }
    }

    public void Stop()
    {
        command = Vector2.zero;
        rigidbody2D.velocity = Vector2.zero;
        spriteAnimController.PlayAnimationByIndex(0);
        isWalkimg = false;
    }
    public void GoRight()
    {
        command = Vector2.right;
        spriteAnimController.PlayAnimationByIndex(1);
        Move();
    }

    public void GoLeft()
    {
        command = Vector2.left;
        spriteAnimController.PlayAnimationByIndex(1);
        Move();
    }
    public void GoUp()
    {
        command = Vector2.up;
        spriteAnimController.PlayAnimationByIndex(1);
        Move();
    }
    public void GoDown()
    {
        command = Vector2.down;
        spriteAnimController.PlayAnimationByIndex(1);
        Move();
    }
    public void Take()
    {
        if (isHoldingItem)
            return;

        // Takes the first Grabbable within 2 units, in the order FindGameObjectsWithTag returns
        // them.
        var items = GameObject.FindGameObjectsWithTag("Grabbable");

        for (int i = 0; i < items.Length && !isHoldingItem; i++)
        {
            if (Vector3.Distance(items[i].transform.position, gameObject.transform.position) < 2)
            {
                item = items[i];

                item.transform.DOShakeScale(0.5f, 1f, 10, 90f, true);

                // isHoldingItem becomes true only when the 0.1 s move completes, so until then the
                // early return at the top of Take does not apply.
                item.transform.DOMove(spriteAnimNodes.GetPosition(0), 0.1f).onComplete += () =>
                {
                    spriteAnimNodes.SetTransformFromNode(item.transform, 0);
                    item.GetComponent<SpriteAnimController>().PlayAnimationByIndex(1);
                    isHoldingItem = true;
                };
                break;
            }
        }
    }
    public void Drop()
    {
        if (isHoldingItem)
        {
            var seq = DOTween.Sequence();
            seq.Append(item.transform.DORotateQuaternion(Quaternion.identity, 0.3f));
            // The target is 0.2 units up and 1 unit toward the facing side, because localScale.x
            // is 1 or -1 once Move has set it.
            seq.Join(item.transform.DOMove(item.transform.position + Vector3.up * 0.2f + Vector3.right * transform.localScale.x * 1f, 0.3f));

            seq.Join(item.transform.DOShakeScale(0.4f, 1f, 10, 90f, true));
            item.GetComponent<SpriteAnimController>().PlayAnimationByIndex(0);

            // Clearing item and the node's transform stops LateUpdate from pinning the item, so
            // the tweens above can move it.
            item = null;
            spriteAnimNodes.SetTransformFromNode(null, 0);
            isHoldingItem = false;
        }
    }

    public void OpenDoor()
    {
        if (!isHoldingItem)
        {
            Speak("Key?");
            return;
        }
        var doors = GameObject.FindGameObjectsWithTag("Door");

        foreach (var door in doors)
        {
            if (Vector3.Distance(door.transform.position, gameObject.transform.position) < 2)
            {
                Speak("I won");
            }
        }
    }

    public void Speak(string text)
    {
        var seq = DOTween.Sequence();
        baloon.SetActive(true);

        baloon.transform.DOShakeScale(1f, 1f, 10, 90f, true);

        speach.text = text;

        // The balloon shakes again and hides after 5 seconds; a new Speak starts its own timer, so
        // an earlier one may hide a later text.
        seq.AppendInterval(5f);

        seq.Append(baloon.transform.DOShakeScale(0.3f, 1f, 10, 90f, true));

        seq.onComplete += () =>
        {
            baloon.SetActive(false);
        };
    }
}
