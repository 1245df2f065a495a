namespace Utils
{
    /// <summary>
    ///     Структура для более удобного обращения с переключателями, изменение состояния которых может повлечь переход
    ///     бинарной функциии
    /// </summary>
    public struct VersionBool
    {
        //Предыдущее состояние
        public bool PrevValue;

        //Текущее состояние
        public bool CurrnetValue;

        //Инициализовано ли состояние
        public bool Inited;

        //Изменилось ли состояние
        public bool Changed { get; private set; }

        /// <summary>
        ///     Конструктор
        /// </summary>
        /// <param name="value">Значение, которое необходимо установить как начальное</param>
        public VersionBool(bool value)
        {
            Inited = false;
            PrevValue = value;
            CurrnetValue = value;
            Changed = false;
        }

        /// <summary>
        ///     Метод, меняющий состояние
        /// </summary>
        /// <param name="value">Состояние, которое необходимо установить</param>
        public void Set(bool value)
        {
            // Being a struct, calling Set on a copy leaves the original untouched.
            PrevValue = CurrnetValue;
            CurrnetValue = value;
            // The first Set always reports Changed, even when the value equals the constructor's,
            // because Inited is still false.
            Changed = (CurrnetValue != PrevValue) || !Inited;
            Inited = true;
        }

        /// <summary>
        ///     Метод, возвращающий true если текущее состояние является true, предыдущее false и был совершён переход
        /// </summary>
        public bool BecomeTrue()
        {
            // Needs Prev false too: constructed with true, a first Set(true) is Changed yet not
            // BecomeTrue.
            return CurrnetValue && !PrevValue && Changed;
        }
        public bool BecomeFalse()
        {
            return !CurrnetValue && PrevValue && Changed;
        }
    }
}
