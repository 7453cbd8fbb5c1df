/*
 * Moves an arrow to given local x and y, keeping its local z, and turns it about the Z axis.
 */
using UnityEngine;

public class AdvArrow : DWBehaviour
{
    public void SetData(int posX, int posY, int rotation)
    {
        Vector3 pos = transform.localPosition;
        pos.x = posX;
        pos.y = posY;
        transform.localPosition = pos;

        transform.localRotation = Quaternion.AngleAxis(rotation, Vector3.forward);
    }

}
