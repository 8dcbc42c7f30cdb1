/*
 * Read-only lookups over the BGM and SFX master tables. The script builders emit each row id as
 * id="id" pairs, and the id-array methods return ids in table order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class SoundService : System.Object
{
    private IMasterCrud<MasterBGM> bgmCrud;
    private IMasterCrud<MasterSFX> sfxCrud;

    /// <summary>
    ///  Contructor
    /// </summary>
    public SoundService()
    {
        this.Init();
    }

    /// <summary>
    /// Init Service
    /// </summary>
    public void Init()
    {
        bgmCrud = CrudFactory.GetMasterCrud<MasterBGM>();
        sfxCrud = CrudFactory.GetMasterCrud<MasterSFX>();
    }

    public MasterBGM GetBGMById(string id)
    {
        return this.bgmCrud.Find(id);
    }

    public List<MasterBGM> GetAllBGM()
    {
        return this.bgmCrud.GetListAll();
    }

    public MasterSFX GetSFXById(string id)
    {
        return this.sfxCrud.Find(id);
    }

    public List<MasterSFX> GetAllSFX()
    {
        return this.sfxCrud.GetListAll();
    }
    public string GetBGMScript()
    {
        // Rows A and B give A="A" B="B" with a trailing space; a row with an empty id is still
        // appended, then logged by index.
        List<MasterBGM> list = this.GetAllBGM();
        string result = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            result += list[i].Id + "=\"" + list[i].Id + "\" ";
            if (string.IsNullOrEmpty(list[i].Id))
            {
                Logger.LogError("BGM " + i);
            }
        }
        return result;
    }

    public string GetSFXScript()
    {
        // Same format as GetBGMScript, over the SFX table.
        List<MasterSFX> list = this.GetAllSFX();
        string result = string.Empty;
        for (int i = 0; i < list.Count; i++)
        {
            result += list[i].Id + "=\"" + list[i].Id + "\" ";
            if (string.IsNullOrEmpty(list[i].Id))
            {
                Logger.LogError("SFX " + i);
            }
        }
        return result;
    }

    public string[] GetAllBGMId()
    {
      // Ids come back in the order GetListAll returns the rows.
      return  this.bgmCrud.GetListAll().Select(bgm => bgm.Id).ToArray();
    }

    public string[] GetAllSFXId()
    {
        return this.sfxCrud.GetListAll().Select(sfx => sfx.Id).ToArray();
    }

}
