namespace Utils
{
    public interface IGetValue<T>
    {
        T Get();
    }
}
