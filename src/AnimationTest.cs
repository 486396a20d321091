/*
 * Key-driven switching between cat animators. Each frame it checks the keys I, W, S and E in that
 * priority. It turns the GameObjects of the assigned animators on or off to pick one cat view. For
 * S and E it then fires a trigger on the diagonal cat. Start caches hash IDs for three parameter
 * names.
 */
using UnityEngine;

public class AnimationTest : MonoBehaviour
{
	public Animator catStand;
	public Animator catdiagonal;
	public Animator catFront;
	public Animator catSide;

	public Animator catStandUp;

    public int eatId;
    public int SleeId;
    public int GetupId;

    public Animation catAnimation;

    void Start()
    {
        // The hashes are computed once so SetBool can take an int instead of a string. Within
        // Update only SleeId is read.
        eatId = Animator.StringToHash("Eat");
        SleeId = Animator.StringToHash("Sleep");
        GetupId = Animator.StringToHash("Getup");
    }
    void Update()
    {
        //直立
        if (Input.GetKey(KeyCode.I))
        {

            catStand.gameObject.SetActive(true);
            catdiagonal.gameObject.SetActive(false);
            catFront.gameObject.SetActive(false);
            catSide.gameObject.SetActive(false);
            catStandUp.gameObject.SetActive(false);
        }
        //ななめ
        else if (Input.GetKey(KeyCode.W))
        {

            catStand.gameObject.SetActive(false);
            catdiagonal.gameObject.SetActive(true);
            catFront.gameObject.SetActive(false);
            catSide.gameObject.SetActive(false);
            catStandUp.gameObject.SetActive(false);
        }
        //眠り
        else if (Input.GetKey(KeyCode.S))
        {
            catStand.gameObject.SetActive(false);
            catdiagonal.gameObject.SetActive(true);
            catFront.gameObject.SetActive(false);
            catSide.gameObject.SetActive(false);

            catdiagonal.SetTrigger("Sleep");
        }
        //食事
        else if (Input.GetKey(KeyCode.E))
        {
            catStand.gameObject.SetActive(false);
            catdiagonal.gameObject.SetActive(true);
            catFront.gameObject.SetActive(false);
            catSide.gameObject.SetActive(false);
            catStandUp.gameObject.SetActive(false);
            // Sleep is cleared as a bool through its cached hash before Eat is triggered on the
            // same animator.
            catdiagonal.SetBool(SleeId, false);

            catdiagonal.SetTrigger("Eat");
        }
    }
}
