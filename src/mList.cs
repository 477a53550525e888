/*
 * Tracks a position in a list of items that is moved one grid step at a time. pointView counts
 * steps with no bound, while pointData is the key into mData and is wrapped by range in some
 * paths. next lowers both pointers and prev raises them, so moving forward makes pointView
 * negative. The position helpers multiply pointView by grid to turn it into vectors. setRange
 * stores optional bounds that checkRange and the gridMove methods consult. init, and reset through
 * it, sets both pointers back to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class mList : System.IDisposable
{

    public GameObject settle;
    public Vector3 grid;

    // point
    protected int pointView;
    protected int pointData;
    /// <summary>
    /// pointRange sets the limits for stepping. Until it is set, checkRange allows every step and
    /// the gridMove methods return values without limits.
    /// </summary>
    protected mRange pointRange;
    protected mRange viewRange;

    //design
    public mDesign itemDesign;
    public mDesign defaultDesign;
    public UITexture uiTexture;

    // material list
    public Dictionary<int, MetaData> mView;
    public Dictionary<int, MetaData> mData;
    public Dictionary<int, MetaData> mSource;

    // transition
    public TRANSITION transition;
    public bool isDrag;
    public bool isFlick;

    public int multi;

    protected Transform parent;

    public mList()
    {
        isFlick = false;

        // point
        pointView = 0;
        pointData = 0;

        // design
        defaultDesign = new mDesign();
        itemDesign = new mDesign();
        grid = new Vector3();

        // list
        mData = new Dictionary<int, MetaData>(64);
        transition = TRANSITION.NONE;
        mView = new Dictionary<int, MetaData>(64);

        // range
        pointRange = new mRange();
    }

    public mList(mDesign design, Vector3 grid)
    {
        isFlick = false;

        // point
        pointView = 0;
        pointData = 0;

        // design
        defaultDesign = design;
        itemDesign = design;
        this.grid = grid;

        // list
        mData = new Dictionary<int, MetaData>(64);
        transition = TRANSITION.NONE;
        mView = new Dictionary<int, MetaData>(64);

        // range
        pointRange = new mRange();
    }

    public enum TRANSITION
    {
        NEXT,
        PREV,
        NONE,
    }

    /// <summary>
    /// Disposes every MetaData held in mData and mView, then empties both dictionaries. It also
    /// resets the pointers, designs and range, so the object can be filled again afterwards.
    /// </summary>
    public void Dispose()
    {
        // point
        pointView = 0;
        pointData = 0;

        // design
        defaultDesign = new mDesign();
        itemDesign = new mDesign();

        // list
        if (mData.Count > 0)
        {
            foreach (MetaData g in mData.Values)
            {
                g.Dispose();
            }
        }
        if (mView.Count > 0)
        {
            foreach (MetaData g in mView.Values)
            {
                g.Dispose();
            }
        }
        mData.Clear();
        mView.Clear();

        // range
        pointRange = new mRange();
    }

    public class MetaData : System.IDisposable
    {

        public string ID;
        public bool createFlag;

        public MetaData()
        {
        }

        public void Dispose()
        {
        }

        public AudioClip getClip(string resource)
        {
            return Resources.Load(resource, typeof(AudioClip)) as AudioClip;
        }

    }

    /// <summary>
    /// defaultDesign comes from design.set(design.parent), while itemDesign keeps the design that
    /// was passed in. The method returns reset(), which is the zero vector.
    /// </summary>
    public virtual Vector3 init(GameObject settle, mDesign design, Transform parent, Vector3 grid, string soundName)
    {
        defaultDesign = design.set(design.parent);
        itemDesign = design;
        this.grid = grid;
        this.settle = settle;

        return reset();
    }

    public virtual MetaData get()
    {
        // The lookup uses the raw pointView with no wrapping, so mView must hold a key for
        // whatever value, possibly negative, pointView has reached.
        return mView[pointView];
    }

    public virtual MetaData get(int point)
    {
        // The offset is wrapped into 0..Count-1 and then used as a dictionary key, so mData's keys
        // must run from 0 to Count-1. For example, pointData -1 and point 3 with Count 5 gives 2.
        int p = range(pointData + point, 0, mData.Count);
        return mData[p];
    }

    public virtual MetaData rand()
    {
        // Random.Range with int arguments excludes the maximum, so the key falls in 0..Count-1.
        return mData[UnityEngine.Random.Range(0, mData.Count)];
    }

    public virtual bool ContainsKey(string ID)
    {
        // This is a linear scan that matches MetaData.ID, not the int keys.
        foreach (KeyValuePair<int, MetaData> pair in mData)
        {
            if (pair.Value.ID == ID)
            {
                return true;
            }
        }
        return false;
    }

    public virtual void active(bool flag)
    {
    }

    public virtual void activeAll(bool flag)
    {
    }

    public virtual void activeOther(bool flag)
    {
    }

    public virtual void change(Color color)
    {
    }

    public virtual void changeAll(Color color)
    {
    }

    public virtual void changeOther(Color color)
    {
    }

    public int now()
    {
        return pointView;
    }

    public void setRange(int min, int max)
    {
        // Both bounds are negated before storing, because stepping forward with next lowers
        // pointView.
        pointRange = new mRange(-min, -max);
        viewRange = pointRange;
    }

    public void setViewRange(int min, int max)
    {
        viewRange = new mRange(-min, -max);
    }

    protected void forward()
    {
        pointView--;
        pointData--;
    }

    protected void forward(int mdataCount)
    {
        pointView--;
        // Only pointData wraps here; pointView keeps counting past the ends.
        pointData = range(pointData - 1, 0, mdataCount);
    }

    protected void back()
    {
        pointView++;
        pointData++;
    }

    protected void back(int mdataCount)
    {
        pointView++;
        pointData = range(pointData + 1, 0, mdataCount);
    }

    // set locate vec(0,0,0)
    protected Vector3 reset()
    {
        // data point
        pointData = 0;
        // The view pointer starts at 0, so panelPostion returns the zero vector.
        pointView = 0;

        // locate
        return panelPostion(pointView);
    }

    // get postion by point
    public Vector3 setPostion(int point)
    {
        // In ABSOLUTE mode the offset starts from positionAlign and passes through mLayout.Ralign;
        // otherwise it starts from position. For example, point 2, grid (100,0,0) and position
        // (10,0,0) give (-190,0,0).
        if (defaultDesign.positionType == mDesign.PositionType.ABSOLUTE)
        {
            return mLayout.Ralign(new Vector3(
                -point * grid.x + defaultDesign.positionAlign.x,
                -point * grid.y + defaultDesign.positionAlign.y,
                -point * grid.z + defaultDesign.positionAlign.z));
        }
        return new Vector3(
            -point * grid.x + defaultDesign.position.x,
            -point * grid.y + defaultDesign.position.y,
            -point * grid.z + defaultDesign.position.z);
    }

    // get default postion
    public Vector3 getDefaultPostion()
    {
        // Only the z component adds positionAlign.
        return new Vector3(
            -pointView * grid.x,
            -pointView * grid.y,
            -pointView * grid.z + defaultDesign.positionAlign.z);
    }

    public Vector3 panelPostion(int point)
    {
        return new Vector3(
            point * grid.x,
            point * grid.y,
            point * grid.z);
    }

    // ptionnt infinity and direction
    protected int range(int point, int min, int max)
    {
        // Wraps an index into min..max-1 by folding the overshoot back in from the other end. For
        // example, with min 0 and max 5, point -1 becomes 4 and point 7 becomes 2.
        if (point < min)
        {
            return range(max - (min - point), min, max);
        }
        else if (point >= max)
        {
            return range(min - (max - point), min, max);
        }
        return point;
    }

    // 指定したグリッドに移動したとき、現在位置から選択したグリッドまでの距離
    public Vector3 position()
    {
        return new Vector3(
            pointView * grid.x,
            pointView * grid.y,
            pointView * grid.z);
    }
    public double gridMoveMinX()
    {
        if (!pointRange.isSet())
        {
            return (pointView - 1) * grid.x;
        }
        // With bounds set, the neighbouring step is passed through mUtil.range with pointRange's
        // limits before scaling by grid.
        return mUtil.range(pointView - 1, pointRange.min, pointRange.max) * grid.x;
    }
    public double gridMoveMaxX()
    {
        if (!pointRange.isSet())
        {
            return (pointView + 1) * grid.x;
        }
        return mUtil.range(pointView + 1, pointRange.min, pointRange.max) * grid.x;
    }
    public double gridMoveMinY()
    {
        if (!pointRange.isSet())
        {
            return (pointView - 1) * grid.y;
        }
        return mUtil.range(pointView - 1, pointRange.min, pointRange.max) * grid.y;
    }
    public double gridMoveMaxY()
    {
        if (!pointRange.isSet())
        {
            return (pointView + 1) * grid.y;
        }
        return mUtil.range(pointView + 1, pointRange.min, pointRange.max) * grid.y;
    }

    public double DistanceX(float x)
    {
        return Mathf.Abs(pointView * grid.x - x);
    }
    public double DistanceY(float y)
    {
        return Mathf.Abs(pointView * grid.y - y);
    }
    public float PositionX(float x)
    {
        // Gives the offset from the current grid slot in steps. For example, pointView -2, grid.x
        // 100 and x -150 give -0.5. A zero grid.x divides by zero.
        return (pointView * grid.x - x) / grid.x;
    }
    public float PositionY(float y)
    {
        return (pointView * grid.y - y) / grid.y;
    }

    public virtual void next(bool isSound = true)
    {
        next(1, isSound);
    }

    public virtual void prev(bool isSound = true)
    {
        prev(1, isSound);
    }

    public virtual void next(int num, bool isSound = true)
    {
        // These overloads move without wrapping and ignore isSound.
        pointView -= num;
        pointData -= num;
    }

    public virtual void prev(int num, bool isSound = true)
    {
        pointView += num;
        pointData += num;
    }

    public bool checkRange(TRANSITION transition)
    {
        if (!pointRange.isSet())
        {
            return true;
        }
        // A step with next lowers pointView, so it is refused when the result would fall below the
        // lower bound. For example, with min -3 and pointView -3, -4 is refused.
        if ((transition == TRANSITION.NEXT) && ((pointView - 1) < pointRange.min))
        {
            return false;
        }
        if ((transition == TRANSITION.PREV) && ((pointView + 1) > pointRange.max))
        {
            return false;
        }
        return true;
    }

}
