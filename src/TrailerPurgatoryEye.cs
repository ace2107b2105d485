using UnityEngine;

public class TrailerPurgatoryEye : MonoBehaviour
{
    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// The Animator needs a bool named "isBlinking"; nothing here clears it again.
    /// </summary>
    public void Blink()
    {
        animator.SetBool("isBlinking", true);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
