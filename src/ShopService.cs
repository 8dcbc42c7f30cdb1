/*
 * Gathers the shop screen's data services: master shop lookup, tutorial steps with per-user
 * completion flags, inn rewards handed out one at a time in list order, inn ticket pricing and
 * payment, and a random stamp collection. Every record lives in the master or user crud stores
 * bound in Init. Beyond those handles the class keeps no state, so only Init has to run first,
 * which the constructor does. Reward status and stamp ownership are worked out on each call by
 * comparing master lists against the ids saved in the user stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LuaInterface;
using UnityEngine;

public class ShopService
{
    IMasterCrud<MasterShop> shopServiceCrud;
    IUserCrud<UserStampDBModel> userStampCrud;

    IUserCrud<UserInnReward> userInnRewardCrud;
    IMasterCrud<MasterStampData> masterStampCrud;
    IMasterCrud<MasterInnReward> masterInnRewardCrud;
    IMasterCrud<MasterInnRewardData> masterInnRewardDataCrud;
    IMasterCrud<MasterInnPrice> masterInnPriceCrud;

    IMasterCrud<MasterTutorial> masterTutorialCrud;
    IMasterCrud<MasterTutorialData> masterTutorialDataCrud;
    IUserCrud<UserTutorial> userTutorialCrud;

    public ShopService()
    {
        Init();
    }

    /// <summary>
    /// All other methods read these handles, so this must run before them. Calling it again
    /// re-assigns every handle from CrudFactory.
    /// </summary>
    public void Init()
    {
        shopServiceCrud = CrudFactory.GetMasterCrud<MasterShop>();
        userStampCrud = CrudFactory.GetUserCrud<UserStampDBModel>();
        masterStampCrud = CrudFactory.GetMasterCrud<MasterStampData>();
        masterInnRewardCrud = CrudFactory.GetMasterCrud<MasterInnReward>();
        masterInnRewardDataCrud = CrudFactory.GetMasterCrud<MasterInnRewardData>();
        masterInnPriceCrud = CrudFactory.GetMasterCrud<MasterInnPrice>();

        userInnRewardCrud = CrudFactory.GetUserCrud<UserInnReward>();

        masterTutorialCrud = CrudFactory.GetMasterCrud<MasterTutorial>();
        masterTutorialDataCrud = CrudFactory.GetMasterCrud<MasterTutorialData>();
        userTutorialCrud = CrudFactory.GetUserCrud<UserTutorial>();
    }

    public MasterShop GetMasterShop(string shopID)
    {
        return shopServiceCrud.Find(shopID);
    }

    /// <summary>
    /// Deletes every owned stamp one id at a time, so AddNewStamp can draw from the full master
    /// list again.
    /// </summary>
    public void ResetUserStampData()
    {
        var lstStamp = userStampCrud.GetListAll();

        foreach (var stamp in lstStamp)
        {
            userStampCrud.Delete(stamp.Id);
        }
    }

    /// <summary>
    /// Resolves the tutorial's IdTutData ids, in order, into image and message pairs. Ids with no
    /// data row are skipped, and an unknown questId yields an empty list.
    /// </summary>
    public List<TutTask> GetQuest(string questId)
    {
        var listQuest = new List<TutTask>();

        var task = masterTutorialCrud.Find(questId);

        if (task != null)
        {
            foreach (var tut in task.IdTutData)
            {
                var data = masterTutorialDataCrud.Find(tut);

                if (data != null)
                {
                    var tutTask = new TutTask();

                    tutTask.imageTut = data.ImageTut;
                    tutTask.tutMessage = data.Message;

                    listQuest.Add(tutTask);
                }
            }
        }

        return listQuest;
    }

    public List<MasterTutorial> GetAllTututorial()
    {
        List<MasterTutorial> results;

        results = masterTutorialCrud.GetListAll();

        return results;
    }

    public MasterTutorial GetTutorialById(string id)
    {
        var tut = masterTutorialCrud.Find(id);

        return tut;
    }

    public List<MasterTutorialData> GetAllTutorialDetail()
    {
        List<MasterTutorialData> results;

        results = masterTutorialDataCrud.GetListAll();

        return results;
    }

    /// <summary>
    /// Same walk as GetQuest, but it returns the raw data rows and reads the tutorial through
    /// GetTutorialById.
    /// </summary>
    public List<MasterTutorialData> GetTutorialDetailById(string id)
    {
        List<MasterTutorialData> results = new List<MasterTutorialData>();

        MasterTutorial target = GetTutorialById(id);

        Logger.Log(target.IdTutData);

        foreach (var tutStep in target.IdTutData)
        {
            var tutorialDetail = masterTutorialDataCrud.Find(tutStep);

            if (tutorialDetail != null)
            {
                results.Add(tutorialDetail);
            }
        }

        return results;
    }

    /// <summary>
    /// Writes a completion record only when none exists, so repeated calls keep one record per id.
    /// A null id does nothing.
    /// </summary>
    public void UpdateTutorialCompleteById(string id)
    {
        if( id == null)
        {
            return;
        }

        Logger.Log("id   "+ id);

        var userTute = userTutorialCrud.Find(id);

        if(userTute == null)
        {
            var newUserTute = new UserTutorial();
            newUserTute.Id = id;
            newUserTute.IsComplete = true;
            userTutorialCrud.InsertOrUpdate(newUserTute);
        }
    }

    /// <summary>
    /// Works as a first-time check. The first call for an id finds no record, marks the id complete
    /// and returns false, and every later call returns true.
    /// </summary>
    public bool TutorialComplete(string id)
    {
        var userTute = userTutorialCrud.Find(id);

        if (userTute != null)
        {
            return true;
        }

        UpdateTutorialCompleteById(id);

        return false;
    }

    /// <summary>
    /// Each id in the inn's RewardId list is looked up; ids with no row are dropped, so the result
    /// can be shorter than the list.
    /// </summary>
    public List<MasterInnRewardData> GetRewardItems(string InnID)
    {
        var lstReward = new List<MasterInnRewardData>();

        var rewardsData = masterInnRewardCrud.Find(InnID);

        if (rewardsData != null)
        {
            foreach (var rewardID in rewardsData.RewardId)
            {
                var rewardItem = masterInnRewardDataCrud.Find(rewardID);

                if (rewardItem != null)
                {
                    lstReward.Add(rewardItem);
                }
            }
        }

        return lstReward;
    }

    /// <summary>
    /// Sums reward ids across all inns, so an id listed under two inns counts twice.
    /// CheckInkRewardStatus compares this total against the claimed count.
    /// </summary>
    private int GetTotalRewardCount()
    {
        List<MasterInnReward> allList = masterInnRewardCrud.GetListAll<MasterInnReward>();
        int count = 0;
        foreach (var m in allList)
        {
            count += m.RewardId.Count;
        }
        return count;
    }

    /// <summary>
    /// A claimed reward is stored as a record whose Id is the reward id, so this list holds every
    /// reward the user has received, across all inns.
    /// </summary>
    public List<string> GetListUserRewardedId()
    {
        List<UserInnReward> allList = userInnRewardCrud.GetListAll<UserInnReward>();
        List<string> returnList = new List<string>();

        foreach (var u in allList)
        {
            returnList.Add(u.Id);
        }

        return returnList;
    }

    /// <summary>
    /// Grants the inn's first unclaimed reward through ItemService, then records its id so the next
    /// visit moves on to the following one. An empty id means nothing is left, and nothing happens.
    /// </summary>
    public void RewardPlayer(string InnID)
    {
        var rewardID = FindRewardForPlayer(InnID);

        if (rewardID.Length > 0)
        {
            var rewards = masterInnRewardDataCrud.Find(rewardID);

            if (rewards != null)
            {
                GM.Service<ItemService>().ReceiveItem(rewards.ItemId, rewards.Amount);

                var userReward = new UserInnReward();
                userReward.Id = rewardID;

                userInnRewardCrud.InsertOrUpdate(userReward);
            }
        }
    }

    /// <summary>
    /// Returns the first id in the inn's RewardId list that has not been claimed, or an empty
    /// string when all are claimed or the inn has no reward row.
    /// </summary>
    private string FindRewardForPlayer(string InnID)
    {
        string foundRewardId = string.Empty;

        var rewardsData = masterInnRewardCrud.Find(InnID);

        if (rewardsData != null)
        {
            var lstMyRewardedID = GetListUserRewardedId();

            foreach (var rewardId in rewardsData.RewardId)
            {
                if (!lstMyRewardedID.Contains(rewardId))
                {
                    foundRewardId = rewardId;
                    break;
                }
            }
        }

        return foundRewardId;
    }

    /// <summary>
    /// Example: inn A lists 2 rewards and inn B lists 3. While A has an unclaimed reward, its
    /// status is 0. Once both of A's rewards are claimed it is 1, because 2 claimed differs from
    /// the 5 in total. It becomes 2 only after all five are claimed, and at that point the shop
    /// screen drops its stamp card menu entry.
    /// </summary>
    public int CheckInkRewardStatus(string InnID)
    {
        // 0 is new, 1 is old but not enough reward, 2 is old and enough reward
        int retValue = 0;

        var rewardsData = FindRewardForPlayer(InnID);

        if(rewardsData.Length == 0)
        {
            if(GetTotalRewardCount() == GetListUserRewardedId().Count)
            {
                retValue = 2;
            }
            else
            {
                retValue = 1;
            }
        }

        return retValue;
    }

    public int GetInnPrice(int ticket, string InnID)
    {
        int foundPrice = CheckInkRewardStatus(InnID);

        float premium = 1.0f;

        foundPrice = 0;

        switch (foundPrice)
        {
            case 2:
                premium = 0.5f;
                break;
            case 1:
                premium = 0.75f;
                break;
        }

        int price = 0;

        // Ticket 1 reads Cost_Normal and ticket 2 reads Cost_Vip, so a price row must exist for
        // InnID. Any other ticket value leaves the price at 0.
        switch (ticket)
        {
            case 1:
                price = masterInnPriceCrud.Find(InnID).Cost_Normal;
                break;
            case 2:
                price = masterInnPriceCrud.Find(InnID).Cost_Vip;
                break;
        }

        price = (int)(price * premium);

        return price;
    }

    /// <summary>
    /// Gold is read and written through the shop screen's UserMoney, whose setter saves the user
    /// info. Gold equal to the price still pays, leaving 0. When gold is short, it is left
    /// untouched and false is returned.
    /// </summary>
    public bool CheckOutInnTicket(int ticket, string InnID="")
    {
        int price = GetInnPrice(ticket, InnID);

        int _userGold = ObreBex.UIMan.Instance.GetHandler<UIShop>().UserMoney;

        if (_userGold >= price)
        {
            _userGold -= price;
            ObreBex.UIMan.Instance.GetHandler<UIShop>().UserMoney = ObreBex.UIMan.Instance.GetHandler<UIShop>().UserMoney-price;
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Draws one stamp uniformly among the master stamps the user does not own yet. Random.Range
    /// with int bounds excludes the upper bound, so the index stays inside the list. Once all
    /// stamps are owned, nothing is added.
    /// </summary>
    public void AddNewStamp()
    {
        var lstAllStamp = masterStampCrud.GetListAll();

        var lstStamp = userStampCrud.GetListAll();

        var lstStampID = new List<string>();

        foreach (var stamp in lstStamp)
        {
            lstStampID.Add(stamp.Id);
        }

        // Ramdom new stamp
        var lstNewStamp = new List<MasterStampData>();

        foreach (var stamp in lstAllStamp)
        {
            if (!lstStampID.Contains(stamp.Id))
            {
                lstNewStamp.Add(stamp);
            }
        }

        if (lstNewStamp.Count > 0)
        {
            var randStamp = lstNewStamp[UnityEngine.Random.Range(0, lstNewStamp.Count)];

            var newUserStamp = new UserStampDBModel();

            newUserStamp.Id = randStamp.Id;

            userStampCrud.InsertOrUpdate(newUserStamp);
        }
    }

    /// <summary>
    /// True once the user owns two or more stamps, whatever the master list holds.
    /// </summary>
    public bool CheckEnoughStamp()
    {
        var lstAllStamp = masterStampCrud.GetListAll();
        var lstUserOwnStamp = userStampCrud.GetListAll();

        return lstUserOwnStamp.Count >= 2;
    }

    /// <summary>
    /// Builds one entry per master stamp, in master order, flagging those whose id is among the
    /// user's stamps.
    /// </summary>
    public List<StampItemUIModel> GetUserStampInfo()
    {
        var listStampItemUIModel = new List<StampItemUIModel>();

        var lstAllStamp = masterStampCrud.GetListAll();
        var lstUserOwnStamp = userStampCrud.GetListAll();

        var lstUserOwnStampID = new List<string>();

        foreach (var stamp in lstUserOwnStamp)
        {
            lstUserOwnStampID.Add(stamp.Id);
        }

        foreach (var stamp in lstAllStamp)
        {
            var stampItemUIModel = new StampItemUIModel();

            stampItemUIModel.ID = stamp.Id;

            if (lstUserOwnStampID.Contains(stampItemUIModel.ID))
            {
                stampItemUIModel.IsOwned = true;
            }
            else
            {
                stampItemUIModel.IsOwned = false;
            }

            listStampItemUIModel.Add(stampItemUIModel);
        }

        return listStampItemUIModel;
    }
}
