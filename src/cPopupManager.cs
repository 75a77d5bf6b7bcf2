using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Singleton that queues popup names and shows them from Update; popups are children of
/// m_PopupsAttachedTo, keyed by their GameObject name.
/// </summary>
public class cPopupManager : MonoBehaviour
{
    private const float m_InitialisationDelay = 4f;

    public Transform m_PopupsAttachedTo;
    private Canvas m_PopupUICanvas;
    private GraphicRaycaster m_GraphicRaycaster;

    public bool m_PopupsInitialised = false;

    private float m_InitialisationTimer = 0.0f;

    public cPopupBackground m_PopupBackground;

    public UnityEvent m_OnPopupShow;
    public UnityEvent m_OnPopupHide;


    /// <summary>
    /// These four flags drive the wait popup: signalled is anticipated OR in progress, and
    /// scheduled records what Update last acted on, so each change opens or closes "popup_wait"
    /// exactly once.
    /// </summary>
    private bool m_MarketOperationAnticipated = false;
    private bool m_MarketOperationInProgress = false;
    private bool m_MarketOperationSignalled = false;
    private bool m_MarketOperationPopupScheduled = false;

    private bool m_PopupsCanBeScheduled = false;

    private Dictionary<string, cPopupBase> m_Popups = new Dictionary<string, cPopupBase>();
    private List<string> m_PopupQueue = new List<string>();
    private List<string> m_ActivePopups = new List<string>();

    private static cPopupManager m_Instance = null;

    /// <summary>
    /// A second manager destroys itself, but the background hide below still runs on it.
    /// </summary>
    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;

            // Make It Persist
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            // Self-destruct if there is more than one
            DestroyImmediate(gameObject);
        }

        if (m_PopupBackground != null)
        {
            m_PopupBackground.gameObject.SetActive(false);
        }
    }

    public static cPopupManager GetInstance()
    {
        return m_Instance;
    }

    public void AllowPopupsToBeScheduled(bool state)
    {
        m_PopupsCanBeScheduled = state;
    }

    void Start()
    {
        m_GraphicRaycaster = GetComponent<GraphicRaycaster>();

        if (m_PopupBackground != null)
        {
            m_PopupBackground.gameObject.SetActive(false);
        }

        // Purchase and restore share the same start/end handlers, so both raise the same
        // in-progress flag.
        ElneRex.Store.cFatStoreManager.OnAnticipatingMarketPurchase += marketOperationAnticipatedAction;
        ElneRex.Store.cFatStoreManager.OnNotAnticipatingMarketPurchase += marketOperationNotAnticipatedAction;

        ElneRex.Store.cFatStoreManager.OnStartMarketPurchase += startMarketOperationAction;
        ElneRex.Store.cFatStoreManager.OnEndMarketPurchase += endMarketOperationAction;

        ElneRex.Store.cFatStoreManager.OnStartMarketRestore += startMarketOperationAction;
        ElneRex.Store.cFatStoreManager.OnEndMarketRestore += endMarketOperationAction;

        ElneRex.Store.cFatStoreManager.OnCantAffordVirtualItem += ShowCantAffordItemPopup;
    }


    /// <summary>
    /// Nothing happens until AllowPopupsToBeScheduled(true); after that, popups are collected once
    /// the timer passes m_InitialisationDelay (4 seconds of scheduling time).
    /// </summary>
    void Update()
    {
        if (!m_PopupsCanBeScheduled)
        {
            // Early out!
            return;
        }

        if (!m_PopupsInitialised)
        {
            m_InitialisationTimer += Time.deltaTime;
            if (m_InitialisationTimer > m_InitialisationDelay)
            {
                InitialisePopups();

                if (m_PopupBackground != null)
                {
                    m_PopupBackground.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Acts only on a change in the signal. When the signal drops, a wait popup still
            // queued is just dequeued; only one already showing is closed.
            if (m_MarketOperationPopupScheduled != m_MarketOperationSignalled)
            {
                if (m_MarketOperationSignalled == true)
                {
                    OpenPopup("popup_wait");
                }
                else
                {
                    if (false == RemovePopupFromQueue("popup_wait"))
                    {
                        ClosePopup("popup_wait");
                    }
                }
                m_MarketOperationPopupScheduled = m_MarketOperationSignalled;
            }

            if (AreAnyPopupsInQueue())
            {
                // A queued name with no registered popup is dropped, and the rest of the queue
                // waits for the next frame.
                if(!m_Popups.ContainsKey(m_PopupQueue[0]))
                {
                    m_PopupQueue.RemoveAt(0);
                    return;
                }
                // While any popup is showing, the queue head opens only if it allows stacking;
                // otherwise it stays at the head and blocks the queue until the active list
                // empties.
                if (AreAnyPopupsActive())
                {
                    cPopupBase popup = m_Popups[m_PopupQueue[0]];

                    // If this popup can be stacked on top of other popups then we should do so.
                    if (popup.ShowOverOtherPopups())
                    {
                        // Only show this popup if it's not already in our active list
                        if (IsPopupActive(m_PopupQueue[0]) == false)
                        {
                            // The popup must be set to active else the popup can't dictate
                            // if it can be shown or not. If it can be shown regardless, then
                            // the popup wouldn't open either.
                            //
                            // We need to disable some UI elements on popup panels (like
                            // closing the popup when the background is tapped) and at the
                            // same time the close button can also be disabled. If the popup
                            // was shown straight away it would allow us to close the popup
                            // when we don't want to.
                            popup.gameObject.SetActive(true);

                            if (popup.OpenPopup())
                            {
                                // Insert the popup at the front of the array. We insert it at the
                                // front rather than add it to the end so we are consistent with
                                // how we show popups (front of array) and how we close them (front
                                // of array) - this makes it much easier to track popups in the
                                // correct order

                                // We basically want to be in the order event A occurs, event B
                                // will occur after A has finished

                                // If this popup cannot be stacked on top of other popups the queue will
                                // handle it

                                m_ActivePopups.Insert(0, m_PopupQueue[0]);
                                // Newest active popup sits at index 0, which is what
                                // CloseTopMostPopup and SendBackButtonEvent act on.
                                m_PopupQueue.RemoveAt(0);
                            }
                            else
                            {
                                // A refused popup stays at the head of the queue and is retried
                                // every frame.
                                popup.gameObject.SetActive(false);
                            }
                        }
                    }
                }
                else
                {
                    // Show the popup in the queue if nothing is showing
                    cPopupBase popup = m_Popups[m_PopupQueue[0]];

                    // The popup must be set to active else the popup can't dictate
                    // if it can be shown or not. If it can be shown regardless, then
                    // the popup wouldn't open either.
                    //
                    // We need to disable some UI elements on popup panels (like
                    // closing the popup when the background is tapped) and at the
                    // same time the close button can also be disabled. If the popup
                    // was shown straight away it would allow us to close the popup
                    // when we don't want to.
                    popup.gameObject.SetActive(true);

                    if (popup.OpenPopup())
                    {
                        ShowCanvas();

                        // Insert the popup at the front of the array. We insert it at the
                        // front rather than add it to the end so we are consistent with
                        // how we show popups (front of array) and how we close them (front
                        // of array) - this makes it much easier to track popups in the
                        // correct order

                        // We basically want to be in the order event A occurs, event B
                        // will occur after A has finished

                        // If this popup cannot be stacked on top of other popups the queue will
                        // handle it

                        m_ActivePopups.Insert(0, m_PopupQueue[0]);
                        m_PopupQueue.RemoveAt(0);
                    }
                    else
                    {
                        popup.gameObject.SetActive(false);
                    }

                    // The canvas and background are shown only for a popup that opened.
                    if(m_PopupBackground != null && AreAnyPopupsActive())
                    {
                        m_PopupBackground.gameObject.SetActive(true);
                        m_PopupBackground.ShowBackground(false);
                    }
                }
            }

            // With no active popups the background is hidden each frame: instantly if fully
            // visible, with true while still fading in, otherwise reset by RecoverFromError.
            if(m_PopupBackground != null && !AreAnyPopupsActive())
            {
                if (m_PopupBackground.IsVisible())
                {
                    m_PopupBackground.HideBackground(false);
                }
                else if(m_PopupBackground.IsBecomingVisible())
                {
                    m_PopupBackground.HideBackground(true);
                }
                else
                {
                    m_PopupBackground.RecoverFromError();
                }

                HideCanvas();
            }
        }
    }

    public void EnableGraphicRaycaster(bool enable)
    {
        if (m_GraphicRaycaster != null)
        {
            m_GraphicRaycaster.enabled = enable;
        }
    }

    private void ShowCanvas()
    {
        if (m_PopupUICanvas != null && m_PopupUICanvas.enabled == false)
        {
            m_PopupUICanvas.enabled = true;
            m_OnPopupShow.Invoke();
        }


    }

    private void HideCanvas()
    {
        if (m_PopupUICanvas != null && m_PopupUICanvas.enabled == true)
        {
            m_PopupUICanvas.enabled = false;
            m_OnPopupHide.Invoke();
        }
    }

    /// <summary>
    /// Every child is deactivated and registered by GameObject name; a duplicate name logs an error
    /// and only the first child with that name is kept.
    /// </summary>
    private void InitialisePopups()
    {
        m_Popups.Clear();
        m_ActivePopups.Clear();

        if(m_PopupsAttachedTo != null)
        {
            m_PopupUICanvas = m_PopupsAttachedTo.GetComponent<Canvas>();

            if (m_PopupUICanvas != null)
            {
                // The canvas starts disabled so ShowCanvas's first call fires m_OnPopupShow.
                m_PopupUICanvas.enabled = false;
            }

            for(int i = 0, imax = m_PopupsAttachedTo.childCount; i < imax; ++i)
            {
                GameObject go = m_PopupsAttachedTo.GetChild(i).gameObject;

                // Clear out the game object until we need it
                go.SetActive(false);

                // go through all of the children and find the cPopupBase classes and add them
                // to the list of usable popups
                cPopupBase popup = go.GetComponent<cPopupBase>();


                if (popup != null)
                {
                    if (m_Popups.ContainsKey(go.name))
                    {
                        Debug.LogError("PopupManager already contains a popup with name '" + go.name + "'. You should have a unique name per popup");
                    }
                    else
                    {
                        m_Popups.Add(go.name, popup);
                    }
                }
            }
        }

        m_PopupsInitialised = true;
    }

    public bool AreAnyPopupsActive()
    {
        if (m_ActivePopups.Count > 0)
        {
            return true;
        }

        return false;
    }

    public int GetNumberOfActivePopups()
    {
        return m_ActivePopups.Count;
    }

    public bool AreAnyPopupsInQueue()
    {
        if( m_PopupQueue.Count > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns whether the queue is non-empty, not a count.
    /// </summary>
    public bool GetNumberOfPopupsInQueue()
    {
        return m_PopupQueue.Count > 0;
    }

    public bool IsPopupActive(string popupName)
    {
        foreach (string name in m_ActivePopups)
        {
            // See if popup is active
            if (string.Compare(popupName, name) == 0)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsPopupActive(cPopupBase popup)
    {
        foreach (string name in m_ActivePopups)
        {
            // See if popup is active
            if (popup.gameObject.name == name)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsPopupInQueue(string popupName)
    {
        if (m_PopupQueue.Contains(popupName))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only queues the popup; it is shown by a later Update once popups are initialised. Unknown
    /// names are logged and ignored.
    /// </summary>
    public void OpenPopup(string popupName)
    {
        // Check if we know about this popup
        if (m_Popups.ContainsKey(popupName) == false)
        {
            Debug.LogError("Popup " + popupName + " doesnt exist in m_Popups");
            return;
        }


        // Check if this popup is already active
        if (IsPopupActive(popupName) && !m_Popups[popupName].AllowMultipleVersionsOfPopupInQueue())
        {
            Debug.Log("Popup " + popupName + " is already active");
            return;
        }

        // Check if this popup is already in the queue
        if (IsPopupInQueue(popupName) && !m_Popups[popupName].AllowMultipleVersionsOfPopupInQueue())
        {
            Debug.Log("Popup " + popupName + " is already in the queue");
            return;
        }
        

        // Add this popup to queue so it gets handled in Update()
        m_PopupQueue.Add(popupName);
    }

    /// <summary>
    /// Asks the popup to close itself; the name stays in the active list until
    /// RemovePopupFromActiveList is called.
    /// </summary>
    public bool ClosePopup(string popupName)
    {
        if(m_ActivePopups.Contains(popupName))
        {
            m_Popups[popupName].ClosePopup();
            return true;
        }

        return false;
    }

    public bool CloseTopMostPopup()
    {
        if (m_ActivePopups.Count > 0)
        {
            m_Popups[m_ActivePopups[0]].ClosePopup();
            return true;
        }

        return false;
    }


    /// <summary>
    /// Uses the count taken at entry, so entries removed by ClosePopup during the loop can shift
    /// later indices.
    /// </summary>
    public void CloseAllPopups()
    {
        int count = m_ActivePopups.Count;
        for (int i = 0; i < count; ++i)
        {
            m_Popups[m_ActivePopups[i]].ClosePopup();
        }
    }


    public bool RemovePopupFromQueue(string popupName)
    {
        if(m_PopupQueue.Contains(popupName))
        {
            // Removes only the first occurrence when duplicates are queued.
            m_PopupQueue.Remove(popupName);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Refuses to drop a popup still reporting itself open unless force is set.
    /// </summary>
    public void RemovePopupFromActiveList(string popupName, bool force = false)
    {
        if (m_ActivePopups.Contains(popupName))
        {
            if (m_Popups[popupName].IsPopupActive() && force == false)
            {
                Debug.Log("You shouldn't try and remove the popup from the active list whilst it's still open! Close it first");
            }
            else
            {
                m_ActivePopups.Remove(popupName);
            }
        }
    }

    public cPopupBase GetPopup(string popupName)
    {
        if (m_Popups.ContainsKey(popupName))
        {
            return m_Popups[popupName];
        }

        return null;
    }

    public bool SendBackButtonEvent()
    {
        if(AreAnyPopupsActive())
        {
            m_Popups[m_ActivePopups[0]].BackButtonPressed();
            return true;
        }

        return false;
    }


    // Event Actions
    private void ShowCantAffordItemPopup(string itemID, string currencyId, int itemCost, int amountNeeded)
    {
        if (m_PopupsInitialised)
        {
            // Only gems and microfilms get a prompt; any other currency id is ignored. Setup runs
            // right after queueing, before the popup opens.
            if (string.Compare(currencyId, "currency_gems") == 0)
            {
                OpenPopup("popup_not_enough_gems");
                cPopupNotEnoughGems popup = (cPopupNotEnoughGems)GetPopup("popup_not_enough_gems");
                if (popup != null)
                {
                    popup.SetupPurchaseOptions(itemID, currencyId, itemCost, amountNeeded);
                }
            }
            else if (string.Compare(currencyId, "currency_microfilms") == 0)
            {
                OpenPopup("popup_not_enough_microfilms");
                cPopupNotEnoughGems popup = (cPopupNotEnoughGems)GetPopup("popup_not_enough_microfilms");
                if (popup != null)
                {
                    popup.SetupPurchaseOptions(itemID, currencyId, itemCost, amountNeeded);
                }
            }
        }
    }

    public void marketOperationAnticipatedAction()
    {
        m_MarketOperationAnticipated = true;
        refreshMarketOperationSignal();
    }

    public void marketOperationNotAnticipatedAction()
    {
        m_MarketOperationAnticipated = false;
        refreshMarketOperationSignal();
    }

    public void startMarketOperationAction()
    {
        m_MarketOperationInProgress = true;
        refreshMarketOperationSignal();
    }

    public void endMarketOperationAction()
    {
        m_MarketOperationInProgress = false;
        refreshMarketOperationSignal();
    }

    private void refreshMarketOperationSignal()
    {
        m_MarketOperationSignalled = m_MarketOperationAnticipated || m_MarketOperationInProgress;
    }



}
