/*
 * Serializable master records for tutorials: a tutorial has a type and a list of data ids, and
 * each data entry carries an image key, a message and a type.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MasterTutorial : MasterModel
{
    public int TutType {get;set;}
    public List<string>IdTutData{get;set;}

}

[Serializable]
public class MasterTutorialData : MasterModel
{

    public string ImageTut {get;set;}
    public string Message {get;set;}
    public int TutType{get;set;}


}
