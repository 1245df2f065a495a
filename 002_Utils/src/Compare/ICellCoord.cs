namespace Utils
{
    public interface ICellCoord<out T>
    {
        T Create(int column, int row);

        int GetColumn();
        int GetRow();
    }
}
