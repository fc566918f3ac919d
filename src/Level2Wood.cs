/*
 * Plays the wood's Animator clips. Move receives the same clip name the bear plays, so the wood's
 * Animator needs states with those names.
 */
using UnityEngine;

public class Level2Wood : MonoBehaviour {

    public Animator anim;

    public void Idle()
    {
        anim.Play("Idle");
    }

    public void Move(string name)
    {
        anim.Play(name);
    }
}
