/*
 * Holds the outcome of creating an instance of T: a success flag, the instance and an optional
 * error, all set once by the constructor.
 */
using System;

namespace Telbebex.DeviceService.Helpers
{
    public class InitNewInstanceStatus<T> where T : class
    {
        public InitNewInstanceStatus(bool isSuccess, T instance, Exception error = null)
        {
            IsSuccess = isSuccess;
            Instance = instance;
            Error = error;
        }

        public bool IsSuccess { get; private set; }

        public T Instance { get; private set; }

        public Exception Error { get; private set; }
    }
}
