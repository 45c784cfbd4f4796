/*
 * Describes inspector settings for one object pool and the record the pool hands out for each
 * object, which pairs a transform and a script with a flag for whether that object is taken.
 */
using UnityEngine;

[System.Serializable]
public class Element {
    [Header("Оригинальный трансформ")] public Transform _transform;

    [Header("Количество элементов в пуле")]
    public int _countElements;

    [Header("Отключать объекты после создания")]
    public bool _disabledAfterCreate;

    [Header("Скрипт который будет использоваться в элементе")]
    public MonoBehaviour _monoBehaviour;
}

public class PoolElement : ScriptableObject {
    public bool IsBusy {
        get;
        set;
    }

    public Transform _transform {
        get;
        set;
    }

    public MonoBehaviour _script {
        get;
        set;
    }
}
