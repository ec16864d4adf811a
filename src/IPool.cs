using System;

/// <summary>
/// Contract met by PoolQueue. GrowPool is called when Get finds the pool empty and must refill it.
/// </summary>
public interface IPool
{
    Action GrowPool { get; set; } //deleghiamo l'utilizzo delle reserve esecuzioni nel contesto

    void Push<T>(ref T obj);
    void Get<T>(out T obj);
    bool Find<T>(T obj); //per capire se abbiamo puntato lo stesso oggetto che abbiamo swappato - non dobbiamo riordinare i contatti nella pool
}
