/*
 * Keeps the current auto-sign type, taken from a RankSwitcher sized to the number of AutoSignType
 * values, and pushes it to AutoSignView whenever Open or Close changes it.
 */
using System;
using UnityEngine;
using Utils;

public class AutoSignUtil : Singleton<AutoSignUtil>
{
    private RankSwitcher switcher;
    private AutoSignType mCurrent;
    public AutoSignType current
    {
        get { return mCurrent; }
        private set
        {
            // Setting the same value again opens no view.
            if (!(mCurrent == value))
            {
                mCurrent = value;
                RefreshView();
            }
        }
    }

    private void RefreshView()
    {
        UIManager.inst.OpenView<AutoSignView>("AutoSignView", "AutoSignViewAtlas", (AutoSignView view) =>
        {
            if (view != null)
            {
                // current is read when the callback runs, so the view gets the latest value even
                // if it changed during loading.
                view.SignType = current;
            }
        });
    }

    public AutoSignUtil()
    {
        Array values = Enum.GetValues(typeof(AutoSignType));
        switcher = new RankSwitcher(values.Length, true);
    }

    public void Open(AutoSignType type)
    {            
        // Whatever the switcher returns after the change becomes current.
        current = (AutoSignType)switcher.Set((int)type,true);
    }

    public void Close(AutoSignType type)
    {
        current = (AutoSignType)switcher.Set((int)type, false);
    }
}
