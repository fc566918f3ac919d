/*
 * Mirrors the rabbit's moves on the bear by playing animator states of the same names. It also
 * places the water splash and mushroom effects at preset positions chosen by index.
 */
using UnityEngine;

public class Level6Bear : MonoBehaviour {

    public Animator anim;

    [Header("错误")]
    public Animator wrongAnim;

    [Header("水花")]
    public Animator waterAnim;
    public Transform waterTF;
    public Vector3[] waterVecs;

    [Header("蘑菇")]
    public Animator mushroomAnim;
    public Transform mushroomTF;
    public Vector3[] mushroomVecs;
    



    public void StepOn()
    {
        anim.Play("StepOn");
    }

    public void OneTwoQuick()
    {
        anim.Play("OneTwoQuick");
    }

    public void OneTwoSlow()
    {
        anim.Play("OneTwoSlow");
    }

    public void One()
    {
        anim.Play("One");
    }

    public void Two()
    {
        anim.Play("Two");
    }

    public void Three()
    {
        anim.Play("Three");
    }

    public void Four()
    {
        anim.Play("Four");
    }

    public void Jump()
    {
        anim.Play("Jump");
    }

    public void Wrong()
    {
        wrongAnim.Play("Wrong");
    }

    public void Water(int index)
    {
        waterAnim.Play("Water");
        // index selects the preset position; Level6Rabbit passes 1 for StepOn and 0 for Four.
        waterTF.position = waterVecs[index];
    }

    public void Mushroom(int index)
    {
        mushroomAnim.Play("Mushroom");
        mushroomTF.position = mushroomVecs[index];
        // A mushroom always comes with a splash at the same position.
        Water(index);
    }

}
