/*
 * Turns this object each frame toward Target, or toward TargetFigit while the GameManager instance
 * reports Jet as true.
 */
using UnityEngine;

public class lookatEnemy : MonoBehaviour
{
    public Transform Target;
    public Transform TargetFigit;
    private Transform Self;

    void Start()
    {
        Self = transform;
    }


    void Update()
    {
        if (!(GameManager.Instance.Jet))
        {
            Self.LookAt(Target);
        }
        else
        {
           
            Self.LookAt(TargetFigit);
        }
        
    }
}
