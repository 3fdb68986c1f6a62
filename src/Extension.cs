using UnityEngine;

public static class Extension {


    /// <summary>
    /// 按与指定位置的距离排序
    /// </summary>
    /// <param name="_aArray">Transform array.</param>
    /// <param name="_aPosition">Reference position.</param>
    public static void SortArray(Transform[] _aArray, Vector3 _aPosition)
    {
        // Sorts ascending by squared distance to _aPosition, nearest first. Squared lengths keep
        // the same order without a square root.
        System.Array.Sort(_aArray, delegate (Transform _trans1, Transform _trans2) 
        {
            var distanceSqr1 = (_trans1.position - _aPosition).sqrMagnitude;
            var distanceSqr2 = (_trans2.position - _aPosition).sqrMagnitude;
            return distanceSqr1.CompareTo(distanceSqr2);
        });
    }

    /// <summary>
    /// 计算两向量角度
    /// </summary>
    /// <param name="_point1"></param>
    /// <param name="_point2"></param>
    /// <returns></returns>
    public static float GetAngleFromTwoPoints(Vector3 _point1, Vector3 _point2)
    {
        // A positive cross z means _point2 lies counterclockwise from _point1 in the XY plane,
        // giving 0 to 180. Otherwise the result is 360 minus the angle. Example: (1,0,0) to
        // (0,1,0) gives 90, and the reverse gives 270.
        if (Vector3.Cross(_point1, _point2).z > 0)
        {
            return Vector3.Angle(_point1, _point2);
        }
        else
        {
            return 360 - Vector3.Angle(_point1, _point2);
        }
    }


    /// <summary>
    /// 计算由于等级关卡数值成长的成长值
    /// </summary>
    /// <param name="_properText"></param>
    /// <param name="_level"></param>
    /// <param name="_baseValue"></param>
    /// <returns></returns>
    public static float CalculateValueGrowByCurrentLevel(this string _properText, int _level, float _baseValue)
    {
        // _properText holds comma-separated pairs of level limit and growth rate, such as
        // "10,0.1,20,0.2". Every entry must parse as a number, or Parse throws. Example with base
        // 100: level 5 gives (1+0.1*5)*100 = 150, level 15 gives (1+0.1*10)*100 +
        // 0.2*(15-10)*100 = 300, and level 25 gives (1+0.1*10)*100 + 0.2*(25-10)*100 = 500.
        var temp = _properText.Split(new char[] { ',' });
        var speedGrow = 0f;
        if(temp!=null&&temp.Length>0)
        {
            for(int i=0;i<temp.Length;i++)
            {
                if(i%2==0)
                {
                    if(i==0&&_level<=int.Parse(temp[i]))
                    {
                        speedGrow = (1 + float.Parse(temp[i + 1]) * _level) * _baseValue;
                        return speedGrow;
                    }
                    else if(_level>int.Parse(temp[i])&&i<temp.Length-2)
                    {
                        speedGrow += (1 + float.Parse(temp[i + 1]) * int.Parse(temp[i])) * _baseValue;
                        if(_level<=int.Parse(temp[i+2]))
                        {
                            speedGrow += float.Parse(temp[i + 3]) * (_level - int.Parse(temp[i])) * _baseValue;
                            return speedGrow;
                        }
                       
                    }
                    else if(_level>=int.Parse(temp[temp.Length-2]))
                    {

                        if (i < temp.Length - 2)
                        {
                            speedGrow += (1 + float.Parse(temp[i + 1]) * int.Parse(temp[i])) * _baseValue;
                        }
                        else
                        {
                            // Past the last bound the last rate goes on from the value reached at the bound before it.
                            speedGrow += i == 0 ? (1 + float.Parse(temp[i + 1]) * _level) * _baseValue : float.Parse(temp[i + 1]) * (_level - int.Parse(temp[i - 2])) * _baseValue;
                            return speedGrow;
                        }
                    }
                }
            }
         
        }
        return 0f;
    }

    /// <summary>
    /// 从两个区间里获取不连续性的数值
    /// </summary>
    /// <param name="_lowerMin"></param>
    /// <param name="_lowerMax"></param>
    /// <param name="_upperMin"></param>
    /// <param name="_upperMax"></param>
    /// <returns></returns>
    public static float GetRandomFromNotContinueNum(float _lowerMin,float _lowerMax,float _upperMin,float _upperMax)
    {
        // Draws across the whole span, from the low range's minimum to the high range's maximum.
        // Unity's float Random.Range includes both ends.
        var temp = Random.Range(_lowerMin, _upperMax);
        if(temp>=_lowerMax&&temp<=_upperMin)
        {
            return GetRandomFromNotContinueNum(_lowerMin, _lowerMax, _upperMin, _upperMax);
        }
        return temp;
    }

    /// <summary>
    /// 从缓存池取出预制体的实例并放到指定位置，池中不够时动态生成
    /// </summary>
    /// <param name="_prefab"></param>
    /// <param name="_position"></param>
    /// <returns></returns>
    public static GameObject Spawn(this GameObject _prefab, Vector3 _position)
    {
        // The group holds no '_', since ReSpawn splits "TAG:group_key" at the first '_'.
        GameObject go = UResourceManager.DynamicSpawn(new UResourceItem("Spawn", _prefab.name, _prefab, 0, true));
        go.transform.position = _position;
        return go;
    }

    /// <summary>
    /// 回收到缓存池
    /// </summary>
    /// <param name="_obj"></param>
    public static void Recycle(this GameObject _obj)
    {
        UResourceManager.ReSpawn(_obj);
    }
}
