/*
 * Lays equally sized child segments end to end along local x and scrolls them, moving segments
 * that leave view to the opposite end so the row can repeat. PrepareList snapshots the transforms
 * in segments into Segment records, and Align chains them from the first one's position. Scroll
 * and ForceScroll shift every record and push the result onto the transforms through
 * ApplyPosition. segmentList holds the current left-to-right order; ForceScroll rotates it, and
 * ResetLayer restores it by sorting on index. Visibility comes from the IsVisible predicate,
 * tested against bounds built from each segment's BoxCollider.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoryBackgroundLayer : MonoBehaviour
{
  public Bounds bound;
    /// <summary>
    /// Must be assigned before ForceScroll gets a nonzero x offset, since its loops call it
    /// directly with world-space bounds.
    /// </summary>
    internal System.Predicate<Bounds> IsVisible;
  public float overlap;
  public Transform[] segments;

    private float offsetX;
    /// <summary>
    /// Once ForceScroll has rotated this list, position i no longer matches the segment's index.
    /// </summary>
    private List<Segment> segmentList = new List<Segment>();
    private class Segment
    {
        public Transform node;
        public Vector3 localPosition;
        public Vector3 size;
        public Vector3 originalLocalPosition;
        public int index;
    }

    private bool initialized = false;
    /// <summary>
    /// ResetLayer may already have built the list, so the flag stops Start from rebuilding it.
    /// </summary>
    void Start()
    {
        if(initialized)
        {
            return;
        }

        PrepareList(segmentList);
        Align(segmentList);
        initialized = true;
    }

    public Vector3 GetSegmentPos(int id)
    {
        return segmentList[id].originalLocalPosition;
    }

    /// <summary>
    /// Offsets the stored original position on x only and leaves originalLocalPosition unchanged,
    /// so repeated calls do not accumulate; id is a list position, not the segment's index.
    /// </summary>
    public void RePositionSegment(int id, float offsetX)
    {
        Segment seg = segmentList[id];
        Vector3 originalLocalPos = seg.originalLocalPosition;
        Vector3 curLocalPos = new Vector3(originalLocalPos.x + offsetX, originalLocalPos.y, originalLocalPos.z);
        seg.node.transform.localPosition = curLocalPos;
        seg.localPosition = curLocalPos;
        seg.originalLocalPosition = originalLocalPos;
    }

    public void ResetLayer()
    {
        if(segmentList.Count==0 && !initialized)
        {
            PrepareList(segmentList);
            Align(segmentList);
            initialized = true; 
        }

        segmentList.Sort((lhs, rhs) =>
        {
            return lhs.index.CompareTo(rhs.index);
        });

        foreach (Segment seg in segmentList)
        {
            seg.localPosition = seg.originalLocalPosition;
        }

        Align(segmentList);
    }

  void Update()
  {
    // Colliders are switched off every frame, so GetWorldBounds normally takes its computed path.
    foreach (Segment seg in segmentList)
    {
      BoxCollider box = seg.node.GetComponent<BoxCollider>();
      if (box != null)
      {
        seg.node.GetComponent<BoxCollider>().enabled = false;
      }
    }
  }
    

  /// <summary>
  /// Puts target beside reference, minus overlap: reference at x=0, both sizes 10, overlap 1 gives
  /// 9 to the right or -9 to the left; the caller must ApplyPosition.
  /// </summary>
  private void AlignSegment(Segment reference, Segment target, bool toRight)
  {
    float x = 0;
    if (toRight)
    {
      x = reference.localPosition.x + reference.size.x / 2 + target.size.x / 2 - overlap;
    }
    else
    {
      x = reference.localPosition.x - reference.size.x / 2 - target.size.x / 2 + overlap;
    }

    Vector3 tempPos = target.localPosition;
    tempPos.x = x;
    target.localPosition = tempPos;
  }

  void OnDrawGizmosSelected()
  {
    Gizmos.color = Color.yellow;
    foreach(Segment seg in segmentList)
    {
      Bounds worldBounds = GetWorldBounds(seg);
      Gizmos.DrawWireCube(worldBounds.center, worldBounds.size);
    }
  }

    /// <summary>
    /// A negative x sends out-of-view leftmost segments to the right end and a positive x does the
    /// reverse, keeping segmentList in spatial order; each loop stops only once the end segment it
    /// tests is visible.
    /// </summary>
    public void ForceScroll(Vector3 offset)
    {
        foreach(Segment seg in segmentList)
        {
            seg.localPosition += offset;
        }

        ApplyPosition(segmentList);
        offsetX = offset.x;

        if (offsetX < 0)
        {
            while (!IsVisible(GetWorldBounds(segmentList[0])))
            {
                Segment left = segmentList[0];
                Segment right = segmentList[segmentList.Count - 1];

                AlignSegment(right, left, true);
                segmentList.Remove(left);
                segmentList.Insert(segmentList.Count, left);

                // Bounds are read from the transform, so positions must be pushed before the next
                // visibility test.
                ApplyPosition(segmentList);
            }
        }
        else if (offsetX > 0)
        {
            while (!IsVisible(GetWorldBounds(segmentList[segmentList.Count - 1])))
            {

                int id = segmentList.Count - 1;
                Segment right = segmentList[id];
                Segment left = segmentList[0];

                AlignSegment(left, right, false);
                segmentList.Remove(right);
                segmentList.Insert(0, right);

                ApplyPosition(segmentList);
            }
            ApplyPosition(segmentList);
        }
        else
        {
        }
        offsetX = 0;
    }

    public void Scroll(Vector3 offset)
    {
        foreach (Segment seg in segmentList)
        {
            seg.localPosition += offset;
        }

        ApplyPosition(segmentList);
        offsetX = offset.x;
  }

  /// <summary>
  /// Needs a BoxCollider on each node; when it is disabled the box is rebuilt in world space from
  /// center and size, with Abs keeping the size positive under negative scale.
  /// </summary>
  private Bounds GetWorldBounds(Segment segment)
  {
    BoxCollider box = segment.node.GetComponent<BoxCollider>();
    if (box.enabled)
    {
      return box.bounds;
    }
    Vector3 size = Vector3.Scale(box.size, box.transform.lossyScale);
    return new Bounds(box.transform.TransformPoint(box.center), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
  }

  private void ApplyPosition(List<Segment> list)
  {
    foreach (Segment seg in list)
    {
      seg.node.localPosition = seg.localPosition;
    }
  }

  /// <summary>
  /// Needs at least one segment; with size 10, overlap 1 and the first at x=2, the rest go to 11,
  /// 20, 29.
  /// </summary>
  private void Align(List<Segment> list)
  {
    Segment firstOne = list[0];
    for (int i = 1; i < list.Count; ++i)
    {
      Segment nextOne = list[i];
      float nextOnePosX = firstOne.localPosition.x + firstOne.size.x/2f + nextOne.size.x/2f - overlap;
      Vector3 nextPos = nextOne.localPosition;
      nextPos.x = nextOnePosX;
      nextOne.localPosition = nextPos;
      firstOne = nextOne;
    }
    ApplyPosition(list);
  }

    /// <summary>
    /// Builds a separate list, so the nodes move but segmentList keeps its old positions, which the
    /// next Scroll pushes back.
    /// </summary>
    public void AlignSegments()
    {
        List<Segment> list = new List<Segment>();
        PrepareList(list);
        Align(list);
    }

  public void SetSegmentsColor(Color color)
  {
    foreach (Segment seg in segmentList)
    {
      UI2DSprite sp = seg.node.GetComponentInChildren<UI2DSprite>();
      if (sp)
      {
        sp.color = color;
      }
    }
  }
  private void PrepareList(List<Segment> list)
  {
    list.Clear();
        int index = 0;
    foreach (Transform trans in segments)
    {
      Segment seg = new Segment();
      seg.node = trans;
      seg.localPosition = trans.localPosition;
      seg.size = bound.size;
      seg.originalLocalPosition = trans.localPosition;
      seg.index = index++;
      list.Add(seg);
    }
  }
}
