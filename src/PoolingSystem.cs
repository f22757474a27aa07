/*
 * Generic object pool that a caller-supplied constructor fills up front. The constructor also
 * makes a new object whenever the pool runs dry, so GetElement never fails on an empty pool.
 * Released objects go to the front and are handed out first.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolingSystem<T> where T : class
{
    public delegate T ObjectConstructor();
    ObjectConstructor newCreator;
    LinkedList<T> available = new LinkedList<T>();

    public PoolingSystem(ObjectConstructor _constructor, int _count)
    {
        newCreator = _constructor;
        for (int i = 0; i < _count; i++)
            AddElement();
    }
    /// <summary>
    /// 새로운 객체를 만들어 풀에 넣는다
    /// </summary>
    private void AddElement()
    {
        available.AddLast(newCreator());
    }

    /// <summary>
    /// 객체를 풀로 반환하는 함수
    /// </summary>
    /// <param name="_obj"></param>
    public void ReleaseElement(T _obj)
    {
        // There is no duplicate check, so releasing one object twice lets two later GetElement
        // calls return it.
        available.AddFirst(_obj);
    }

    /// <summary>
    /// 풀에서 객체를 꺼내는 함수
    /// </summary>
    /// <returns></returns>
    public T GetElement()
    {
        if (available.Count == 0)
            AddElement();
        LinkedListNode<T> result = available.First;
        available.RemoveFirst();
        return result.Value;
    }

    /// <summary>
    /// 풀에서 사용가능한 객체 숫자
    /// </summary>
    public int AvailableCount
    {
        get { return available.Count; }
    }
}
