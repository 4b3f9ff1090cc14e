/*
 * Hazard sequences as singly linked chains: each node holds a hazard kind and the gap before the
 * next one, and a new list starts as a single head node.
 */
using UnityEngine;

public class HazardListNode
{
    public HazardListNode next;
    public HazardID hazardType;
    public float nextHazardDistance;
}

public class HazardList
{
    public HazardListNode head;

    public HazardList(HazardID newHazard, float newDistance)
    {
        this.head = new HazardListNode();
        this.head.hazardType = newHazard;
        this.head.nextHazardDistance = newDistance;
        this.head.next = null;
    }

    public HazardListNode GetHead()
    {
        return this.head;
    }
}
