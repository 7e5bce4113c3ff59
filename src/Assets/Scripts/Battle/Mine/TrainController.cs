/*
 * Keeps a row of FreightCar objects spaced along x, with carList[0] as the tail that the other
 * cars are parented to so they move with it. Start registers the cars, lays them out and parents
 * them. StartMove activates only the tail. Recycle rotates the tail to the list's end, re-lays
 * positions from the new tail, and re-parents.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrainController : MonoBehaviour
{
    //物体之间的距离
    public float distance;
    /// <summary>
    /// Needs at least one element, since Start reads carList[0].
    /// </summary>
    public FreightCar[] cars;
    private List<FreightCar> carList=new List<FreightCar>();
    
    private bool startFlag;//火车启动
    private FreightCar tail;
    // Start is called before the first frame update
    void Start()
    {                
        foreach (var v in cars)
        {
            carList.Add(v);
            v.trainController = this;
        }
        
        //初始化火车尾为carList中的第一个
        tail = carList[0];
        //初始化每个货车之间的距离
        AdjustPosition();
        //设置每个车厢父节点
        foreach (var car in carList)
        {
            if (car==tail)continue;
            car.transform.parent = tail.transform;
        }
    }

    //确定允许移动的车厢
    void StartMove()
    {
        // The flag makes activation run once; later calls do nothing.
        if (startFlag)return;
        startFlag = true;
        //激活列车尾，作为能够活动的车厢
        tail.ActiveCar(true);
        //不活动其他车厢
        foreach (var v in carList)
        {
            if (v==tail)continue;
            v.ActiveCar(false);
        }
    }

    void AdjustPosition()
    {
        // With distance 2 and the tail at x=0, cars land at 0, 2, 4.
        var changePos = tail.transform.position;
        foreach (var car in carList)
        {
            car.transform.position = changePos;
            changePos += new Vector3(distance, 0, 0);
        }
    }
    
    void Update()
    {
    }

    public void Recycle(FreightCar target)
    {
        if (target!=tail)//如果刚才触发的小车不是队列首
        {
        }
        //解除其他车厢的父节点
        foreach (var v in carList)
        {
            // The target keeps its current parent.
            if (v==target)continue;
            v.transform.parent = null;
        }
        
        tail.ActiveCar(false);
        //调整队列
        carList.Remove(tail);
        // Removing then re-adding moves the old tail to the end, so the former second car becomes
        // carList[0].
        carList.Add(tail);
        //指定队列首
        tail = carList[0];
        //调整位置
        AdjustPosition();
        //激活新的队列首
        tail.ActiveCar(true);
        //指定队列中活动车厢的parent
        foreach (var car in carList)
        {
            if (car==tail)continue;
            car.transform.parent = tail.transform;
        }
    }
}
