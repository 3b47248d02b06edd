/*
 * Holds one level's completion flag, the player's best time, the overall best time and that
 * record's holder, and converts them to and from a semicolon-separated string. ConvertToString
 * writes the five fields in the same order the string constructor reads them.
 */
using System;

/// <summary>
/// level 별 클리어 정보 클래스
/// </summary>
[Serializable]
public class LevelInfo
{
    private int     levelId;            //레벨 아이디
    private bool    isComplete;         //완료 여부
    private float   myBestTime;         //내 Best time
    private float   bestTime;           //Best time
    private string  userBestTime;       //Best 점수 소유자

    //기본 생성자
    public LevelInfo()
    {
        this.levelId = 0;
        this.isComplete = false;
        this.myBestTime = 0f;
        this.bestTime = 0f;
        this.userBestTime = string.Empty;
    }

    public LevelInfo(int _levelId, bool _isComplete, float _myBestTime, float _bestTime, string _userBestTime)
    {
        this.levelId = _levelId;
        this.isComplete = _isComplete;
        this.myBestTime = _myBestTime;
        this.bestTime = _bestTime;
        this.userBestTime = _userBestTime;
    }

    // string형으로 구성된 스테이지 정보를 세팅해 줍니다.
    public LevelInfo(string info)
    {
        // Expects at least five fields in the order id;complete;myBest;best;holder; fewer fields
        // throw IndexOutOfRangeException, and any fields after the fifth are ignored.
        string[] strList = info.Split(new char[] { ';' }); //;를 구분자로 사용
        this.levelId = int.Parse(strList[0]);
        // bool.Parse accepts "True" or "False" in any casing, which matches what bool.ToString
        // writes.
        this.isComplete = bool.Parse(strList[1]);
        // float.Parse uses the current culture, so the decimal separator must match the one
        // ConvertToString wrote.
        this.myBestTime = float.Parse(strList[2]);
        this.bestTime   = float.Parse(strList[3]);
        this.userBestTime = strList[4];
    }

    //variable get set
    #region
    public int LevelId
    {
        set
        {
            this.levelId = value;
        }
        get
        {
            return levelId;
        }
    }
    public bool IsComplete
    {
        set
        {
            this.isComplete = value;
        }
        get
        {
            return isComplete;
        }
    }
    public float MyBestTime
    {
        set
        {
            this.myBestTime = value;
        }
        get
        {
            return myBestTime;
        }
    }
    public float BestTime
    {
        set
        {
            this.bestTime = value;
        }
        get
        {
            return bestTime;
        }
    }
    public string UserBestTime
    {
        set
        {
            this.userBestTime = value;
        }
        get
        {
            return userBestTime;
        }
    }
    #endregion

    /// <summary>
    /// For example, id 3, complete, times 12.5 and 10, holder abc gives "3;True;12.5;10;abc" under
    /// a culture using '.' for decimals.
    /// </summary>
    public string ConvertToString()
    {
        string convertStr = string.Empty;
        convertStr += levelId.ToString() + ";";
        convertStr += isComplete.ToString() + ";";
        convertStr += myBestTime.ToString() + ";";
        convertStr += bestTime.ToString() + ";";
        // A null holder is written as a single space, so the fifth field is never empty; reading
        // it back yields " " rather than null.
        if (userBestTime == null)
            convertStr += " ";
        else
            convertStr += userBestTime.ToString();

        return convertStr;
    }

}
