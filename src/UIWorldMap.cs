/*
 * Shows the map dialog with two views, a local map and a world map, switched by the alpha of their
 * canvas groups. OnShow reads a pause flag from its arguments and caches each local map's rect,
 * canvas group and image offset. It then picks the local and world map index from the player's
 * last map id, fills region labels and hides the world-map pieces the player has visited. Last, it
 * places the player icons and centres the local map on the player. Update keeps the local icon on
 * the player each frame, and FixedUpdate scrolls the local map from direction input. Back closes
 * the dialog only when the dialog paused the game.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using TMPro;
using ObreBex;
using BehaviorDesigner.Runtime;
using UnityEngine.EventSystems;

public class UIWorldMap : UIManDialog
{
    /// <summary>
    /// Links a region id set in the inspector to the label that shows its localized name; the id is
    /// looked up with a REG_ prefix.
    /// </summary>
    [Serializable]
    public class RegionMap
    {
        public string regionId;
        public TextMeshProUGUI txtRegionName;
    }
    /// <summary>
    /// One per local map, indexed like currentLocalMapIndex.
    /// </summary>
    [Serializable]
    public class AllRegionMap
    {
        public string localMapId;
        public RegionMap[] arrRegionLocalMap;
    }
    /// <summary>
    /// A world map piece whose object is deactivated once the player has visited its mapId.
    /// </summary>
    [Serializable]
    public class WorldMapPices
    {
        public string mapId;
        public GameObject mapPieces;
    }
    [Serializable]
    public class WorldMapName
    {
        public string worldMapName;
        public GameObject mapPieces;
    }

    public TabInputController mapTypeTab;

    public CanvasGroup worldMapGroup;
    public CanvasGroup localMapGroup;

    public GameObject[] arrLocalMapGroup;
    /// <summary>
    /// Built by Init in the same order as arrLocalMapGroup, so one index serves both arrays.
    /// </summary>
    private CanvasGroup[] mapGroups;

    public RectTransform screenViewRect;

    public AllRegionMap[] allRegionName;

    public RectTransform[] PlayerIconRect;

    /// <summary>
    /// Taken from args[0]; it decides whether time is paused, whether back is blocked, and whether
    /// OnBack closes the dialog.
    /// </summary>
    private bool isPauseGame;

    /// <summary>
    /// Kept between shows, so a last map id missing from the switch in OnShow leaves the previous
    /// index.
    /// </summary>
    private int currentLocalMapIndex = 0;

    /// <summary>
    /// Divisor from world units to local map units: x = world x / mapRatioX and y = world z / (2 *
    /// mapRatioX), so world x 18.5701 maps to 100.
    /// </summary>
    public float mapRatioX = 0.185701f;

    public RectTransform playerWorldMapIconRect;

    #region Footer
    public Footer footer;

    #endregion
    private Vector2 lastPostion = new Vector2();

    public override void OnShow(params object[] args)
    {
        base.OnShow(args);

        // args must hold a bool at index 0; a null or empty array throws here.
        isPauseGame = (bool)args[0];

        if (isPauseGame)
        {
            GM.UI.AllowBack = false;
            GM.TimeManager.Pause();
        }

        footer.ShowFooterButton(FooterButtons.XXX, LocalizeKey.FOOTER_BACK);
        footer.ShowFooterButton(FooterButtons.FOUR_DIRECTION, LocalizeKey.FOOTER_MOVE);
        footer.ShowFooterButton(FooterButtons.L1_R1, LocalizeKey.FOOTER_CHANGECATEGORY);

        // OnBack removes itself from the event, so each show is paired with one handled back
        // press.
        GM.UI.OnBack += OnBack;

        // Init runs again here so the cached arrays exist before ShowMap and the focus step use
        // them, whenever Start ran.
        Init();

        mapTypeTab.Enable = true;


        var userInfoService = GM.Service<UserInfoService>();
        var userInfo = userInfoService.GetUserInfo();

        switch (userInfo.LastMapId)
        {
            case "map_1100":
                currentLocalMapIndex = 0;
                break;
            case "map_9012":
                currentLocalMapIndex = 1;
                break;
            case "map_9010":
                currentLocalMapIndex = 3;
                break;
            case "map_9007":
                currentLocalMapIndex = 4;
                break;
            case "map_5100":
                currentLocalMapIndex = 5;
                break;
            case "map_3100":
                currentLocalMapIndex = 6;
                break;
            case "map_5101":
                currentLocalMapIndex = 7;
                break;
        }

        // map_1100 spans two local maps: positions with z above 638 use index 2 and clear
        // IsJumpInHouse, and the rest use index 0.
        if (userInfo.LastMapId == "map_1100")
        {
            if(GM.Player.PlayerView.transform.position.z > 638)
            {
                currentLocalMapIndex = 2;
                UIManExt.IsJumpInHouse = false;
            }
            else
            {
                currentLocalMapIndex = 0;
            }
        }

        ShowMap(currentLocalMapIndex);
        mapGroups[currentLocalMapIndex].alpha = 1;

        // With the cheat flag set, every region of the current local map that has region data gets
        // its label, whether visited or not.
        if (GM.Combat.bCheatUnlocked)
        {
            List<UserVisited> arrMapIds = GM.Service<HistoryService>().GetAllWorldMapPointHasVisited();

            for (int i = 0; i < allRegionName[currentLocalMapIndex].arrRegionLocalMap.Length; i++)
            {
                MasterRegionPoint regionPoint = GM.Service<FieldService>().GetRegionPoint("REG_" + allRegionName[currentLocalMapIndex].arrRegionLocalMap[i].regionId);

                if (regionPoint != null)
                {
                    allRegionName[currentLocalMapIndex].arrRegionLocalMap[i].txtRegionName.text = GM.Service<MessageService>().GetCommonMessageValueById(regionPoint.RegionId);
                    allRegionName[currentLocalMapIndex].arrRegionLocalMap[i].txtRegionName.enabled = true;
                }
            }
        }
        else
        {
            List<UserVisited> arrMapIds = GM.Service<HistoryService>().GetAllWorldMapPointHasVisited();

            // Visited ids with no region data are skipped.
            foreach (UserVisited item in arrMapIds)
            {
                var regionPoint = GM.Service<FieldService>().GetRegionPoint(item.Id);
                if (regionPoint == null) continue;

                for (int i = 0; i < allRegionName[currentLocalMapIndex].arrRegionLocalMap.Length; i++)
                {
                    // This is a substring match: the prefixed inspector id only needs to contain the
                    // visited id. Only the first matching label is filled.
                    if (("REG_" + allRegionName[currentLocalMapIndex].arrRegionLocalMap[i].regionId).IndexOf(item.Id) != -1)
                    {
                        allRegionName[currentLocalMapIndex].arrRegionLocalMap[i].txtRegionName.text = GM.Service<MessageService>().GetCommonMessageValueById(regionPoint.RegionId);
                        allRegionName[currentLocalMapIndex].arrRegionLocalMap[i].txtRegionName.enabled = true;
                        break;
                    }
                }
            }
        }

        UpdatePlayerPositon(GM.Player.PlayerView.transform.position.x, GM.Player.PlayerView.transform.position.z);

        

        // The world map uses a separate mapping: map_1100, map_9010 and map_9011 share piece 0,
        // and unlisted ids keep the previous index.
        switch (userInfo.LastMapId)
        {
            case "map_1100":
                currentWorldMapIndex = 0;
                break;
            case "map_9010":
                currentWorldMapIndex = 0;
                break;
            case "map_9011":
                currentWorldMapIndex = 0;
                break;
            case "map_9012":
                currentWorldMapIndex = 1;
                break;
            case "map_9007":
                currentWorldMapIndex = 2;
                break;
            case "map_5100":
                currentWorldMapIndex = 3;
                break;
            case "map_3100":
                currentWorldMapIndex = 4;
                break;
            case "map_5101":
                currentWorldMapIndex = 5;
                break;
        }

        // A piece whose mapId matches any visited big-map id is deactivated; nothing here
        // reactivates it.
        List<UserBigMapVisited> visitedRegions = GM.Service<HistoryService>().GetAllBigMapUserHasVisited();
        for (int i = 0; i < worldMapPices.Length; i++)
        {
            foreach (var vr in visitedRegions)
            {
                if (worldMapPices[i].mapId == vr.Id)
                {
                    worldMapPices[i].mapPieces.SetActive(false);
                    break;
                }
            }
            
        }

        

        // The world-map player icon is moved onto the current world piece's world-space position.
        playerWorldMapIconRect.transform.position = worldMapPices[currentWorldMapIndex].mapPieces.transform.position;

        // Local maps 1 and 3 are neither centred here nor draggable in FixedUpdate.
        if(currentLocalMapIndex != 1 && currentLocalMapIndex != 3)
        {
            FocusMapToPlayerPositon();
        }
        
        // Tabs are sorted before selecting, so index 0 is the first tab after sorting.
        mapTypeTab.Sort();
        mapTypeTab.Select(0);
    }

    public override void OnShowComplete()
    {
        base.OnShowComplete();
    }

    public override void OnHide()
    {
        base.OnHide();

        mapTypeTab.Enable = false;
    }

    public override void OnHideComplete()
    {
        base.OnHideComplete();

        // Resumes time and restores back only if OnShow paused them, which keeps the two calls
        // paired.
        if (isPauseGame)
        {
            GM.UI.AllowBack = true;
            GM.TimeManager.Resume();
        }
    }

    public void UpdatePlayerPositon(float playerPosX, float playerPosY)
    {
        // While IsJumpInHouse is set, the icon uses the stored UIManExt.lastPosition instead of
        // the values passed in, scaled the same way.
        if (!UIManExt.IsJumpInHouse)
        {
            PlayerIconRect[currentLocalMapIndex].anchoredPosition = new Vector2(playerPosX / mapRatioX, playerPosY / ( 2.0f * mapRatioX));
        }
        else
        {
            lastPostion.x = UIManExt.lastPosition.x / mapRatioX;
            lastPostion.y = UIManExt.lastPosition.y / (2.0f * mapRatioX);
            PlayerIconRect[currentLocalMapIndex].anchoredPosition = lastPostion;
        }
    }

    void Update()
    {
        if (State == UIState.SHOW)
        {
            UpdatePlayerPositon(GM.Player.PlayerView.transform.position.x, GM.Player.PlayerView.transform.position.z);
        }
    }

    void FixedUpdate()
    {
        // Dragging runs only while the dialog is shown and the local view is visible. It moves 20
        // units per physics step by default, so the scroll rate follows the fixed timestep.
        if (State == UIState.SHOW && localMapGroup.alpha == 1f)
            if(currentLocalMapIndex != 1 && currentLocalMapIndex != 3)
                DragMap();
    }

    void Start()
    {
        Init();
    }

    private RectTransform[] ArrLocalMapRectTransform;
    private float[] imageMapOffsetX, imageMapOffsetY;

    /// <summary>
    /// Each local map group needs a RectTransform, a CanvasGroup, and a first child with a
    /// RectTransform. That child's anchored position is stored as the image offset used by the
    /// scroll limits.
    /// </summary>
    private void Init()
    {
        ArrLocalMapRectTransform = new RectTransform[arrLocalMapGroup.Length];
        imageMapOffsetX = new float[arrLocalMapGroup.Length];
        imageMapOffsetY = new float[arrLocalMapGroup.Length];
        mapGroups = new CanvasGroup[arrLocalMapGroup.Length];
        for (int i=0;i< arrLocalMapGroup.Length; i++)
        {
            ArrLocalMapRectTransform[i] = arrLocalMapGroup[i].GetComponent<RectTransform>();
            mapGroups[i] = arrLocalMapGroup[i].GetComponent<CanvasGroup>();
            imageMapOffsetX[i] = arrLocalMapGroup[i].transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;
            imageMapOffsetY[i] = arrLocalMapGroup[i].transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y;
        }
    }

    [SerializeField]
    private float dragSpeed = 20.0f;

    private void DragMap()
    {
        // Vertical and horizontal input are handled independently, so diagonal scrolling works;
        // within each axis Down wins over Up and Left over Right.
        Vector2 position = new Vector2();

        if (GM.Controller.GetControl(UIInput.InputEnum.Down))
        {
            // The limit is half of how far the map exceeds the view, and it is tested before the
            // step. A map 2000 tall with a view of 1000 and offset 0 gives 500, and from 490 one
            // step reaches 510.
            if (ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition.y + imageMapOffsetY[currentLocalMapIndex] < (ArrLocalMapRectTransform[currentLocalMapIndex].rect.size.y - screenViewRect.rect.size.y) / 2)
            {
                position.x = ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition.x;
                position.y = ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition.y + dragSpeed;
                ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition = position;
            }
        }
        else if (GM.Controller.GetControl(UIInput.InputEnum.Up))
        {
            if (ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition.y + imageMapOffsetY[currentLocalMapIndex] > -(ArrLocalMapRectTransform[currentLocalMapIndex].rect.size.y - screenViewRect.rect.size.y) / 2)
            {
                position.x = ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition.x;
                position.y = ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition.y - dragSpeed;
                ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition = position;
            }
        }

        if (GM.Controller.GetControl(UIInput.InputEnum.Left))
        {
            if (ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition.x + imageMapOffsetX[currentLocalMapIndex] < (ArrLocalMapRectTransform[currentLocalMapIndex].rect.size.x - screenViewRect.rect.size.x) / 2)
            {
                position.x = ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition.x + dragSpeed;
                position.y = ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition.y;
                ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition = position;
            }
        }
        else if (GM.Controller.GetControl(UIInput.InputEnum.Right))
        {
            if (ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition.x + imageMapOffsetX[currentLocalMapIndex] > -(ArrLocalMapRectTransform[currentLocalMapIndex].rect.size.x - screenViewRect.rect.size.x) / 2)
            {
                position.x = ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition.x - dragSpeed;
                position.y = ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition.y;
                ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition = position;
            }
        }
    }

    private void FocusMapToPlayerPositon()
    {
        // Centres the map by moving it opposite to the icon, then clamps each axis. A map 2000
        // wide with a view of 1000 and offset 0 gives a limit of 500, so icon x 700 yields -500
        // and icon x 200 yields -200.
        Vector2 position = - PlayerIconRect[currentLocalMapIndex].anchoredPosition;

        if (PlayerIconRect[currentLocalMapIndex].anchoredPosition.x > (ArrLocalMapRectTransform[currentLocalMapIndex].rect.size.x - screenViewRect.rect.size.x) / 2 + imageMapOffsetX[currentLocalMapIndex])
        {
            position.x = -((ArrLocalMapRectTransform[currentLocalMapIndex].rect.size.x - screenViewRect.rect.size.x) / 2 + imageMapOffsetX[currentLocalMapIndex]);
        }else if (PlayerIconRect[currentLocalMapIndex].anchoredPosition.x < -((ArrLocalMapRectTransform[currentLocalMapIndex].rect.size.x - screenViewRect.rect.size.x) / 2 - imageMapOffsetX[currentLocalMapIndex]))
        {
            position.x = (ArrLocalMapRectTransform[currentLocalMapIndex].rect.size.x - screenViewRect.rect.size.x) / 2 - imageMapOffsetX[currentLocalMapIndex];
        }
        

        if (PlayerIconRect[currentLocalMapIndex].anchoredPosition.y > (ArrLocalMapRectTransform[currentLocalMapIndex].rect.size.y - screenViewRect.rect.size.y) / 2 + imageMapOffsetY[currentLocalMapIndex])
        {
            position.y = -((ArrLocalMapRectTransform[currentLocalMapIndex].rect.size.y - screenViewRect.rect.size.y) / 2 + imageMapOffsetY[currentLocalMapIndex]);
        }
        else if (PlayerIconRect[currentLocalMapIndex].anchoredPosition.y < -((ArrLocalMapRectTransform[currentLocalMapIndex].rect.size.y - screenViewRect.rect.size.y) / 2 - imageMapOffsetY[currentLocalMapIndex]))
        {
            position.y = (ArrLocalMapRectTransform[currentLocalMapIndex].rect.size.y - screenViewRect.rect.size.y) / 2 - imageMapOffsetY[currentLocalMapIndex];
        }
        ArrLocalMapRectTransform[currentLocalMapIndex].anchoredPosition = position;
    }



    public void OnSelectWorldMap()
    {
        // FixedUpdate reads localMapGroup.alpha, so hiding the local view this way also stops
        // dragging.
        worldMapGroup.alpha = 1;
        localMapGroup.alpha = 0;
    }

    public void OnSelectLocalMap()
    {
        worldMapGroup.alpha = 0;
        localMapGroup.alpha = 1;
    }

    private void ShowMap(int index)
    {
        // Hides every local map, then shows only the one at index.
        for (int i = 0; i < mapGroups.Length; i++)
        {
            mapGroups[i].alpha = 0;
        }

        mapGroups[index].alpha = 1;
    }

    private void OnBack()
    {
        // Closes only when this dialog paused the game, but unsubscribes either way. Later back
        // presses reach it again only after the next OnShow.
        if(isPauseGame)
            HideMe();

        GM.UI.OnBack -= OnBack;
    }

    #region World Map
    public WorldMapPices[] worldMapPices;
    /// <summary>
    /// Kept between shows like currentLocalMapIndex; ids missing from the world-map switch reuse
    /// it.
    /// </summary>
    private int currentWorldMapIndex = 0;
    #endregion
}
