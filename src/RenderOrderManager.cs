/// <summary>
/// Issues rising sorting orders from three counters: general from 1000, players from 5000 and touch
/// booms from 4000. Each counter is increased by OrderStep before it is returned, and reset
/// restores those starts.
/// </summary>
public class RenderOrderManager : Singleton<RenderOrderManager> {

    public int OrderStep = 3;
    int mOrder = 1000;
    int mPlayerOrder = 5000;
    int mTouchOrder = 4000;

    public int nextOrder(bool player = false)
    {
        if (player)
        {
            mPlayerOrder += OrderStep;
            return mPlayerOrder;
        }
        mOrder += OrderStep;
        return mOrder;
    }

    public int getBaseOrder()
    {
        return mOrder;
    }

    public void reset()
    {
        mOrder = 1000;
        mPlayerOrder = 5000;
        mTouchOrder = 4000;
    }

    public int nextTouchBoom()
    {
        mTouchOrder += OrderStep;
        return mTouchOrder;
    }
}
