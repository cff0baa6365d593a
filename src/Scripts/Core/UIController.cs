/*
 * Singleton panel navigator. Panels register with AddPanel. ShowPanel swaps the active panel and
 * pushes the old one onto a history stack. GoBack hides the current panel and shows the most
 * recently pushed one again. GetPanel and the GameState overload of ShowPanel search the registry
 * in registration order, so the first panel with a matching state wins.
 */
using UnityEngine;
using System.Collections.Generic;
using DraraLix.Core;

public class UIController : MonoBehaviour
{
    public static UIController Instance;

    private UIPanel activePanel;

    public UIPanel ActivePanel
    {
        get
        {
            return activePanel;
        }
    }

    private List<UIPanel> allPanels = new List<UIPanel>();

    private Stack<UIPanel> panelHistory = new Stack<UIPanel>();

    private void Awake()
    {
        Instance = this;
    }

    public void AddPanel(UIPanel panel)
    {
        allPanels.Add(panel);
    }

    public void ShowPanel(UIPanel panel)
    {
        //if we want to show the currently visible panel, return
        if (activePanel == panel)
        {
            return;
        }

        if (activePanel != null)
        {
            // A panel flagged KeepPreviousPanelOpen opens on top, so the old panel is only layered
            // down. It is still pushed, and GoBack later calls Show on it again.
            if(panel.KeepPreviousPanelOpen)
            {
                activePanel.LayerDown();
            }
            else
            {
                activePanel.Hide();
            }
            
            panelHistory.Push(activePanel);
        }

        activePanel = panel;

        if (activePanel != null)
        {
            activePanel.Show();

        }
    }

    public void ShowPanel(GameState state)
    {
        // If no panel matches, index stays 0 and the first registered panel is shown.
        int index = 0;

        for(int i = 0; i < allPanels.Count; i++)
        {
            if (allPanels[i].GameState == state)
            {
                index = i;
                break;
            }
        }

        ShowPanel(allPanels[index]);
    }

    public UIPanel GetPanel(GameState state)
    {
        for (int i = 0; i < allPanels.Count; i++)
        {
            if (allPanels[i].GameState == state)
            {
                return allPanels[i];
            }
        }

        return null;
    }

    public void ClearHistory()
    {
        panelHistory.Clear();
    }

    public void GoBack()
    {
        //Show previous panel
        if (panelHistory.Count > 0)
        {
            if (activePanel != null)
            {
                activePanel.Hide();
                activePanel = null;
            }
            // ShowPanel pushes only non-null panels, so this loop normally ends after the first
            // pop.
            while (activePanel  == null)
            {
                activePanel = panelHistory.Pop();

                if (activePanel != null)
                {
                    activePanel.Show();
                    break;
                }
            }
        }
    }
}
