// Stand-in for the Messenger event bus: the listener delegates with 0, 1 and 2 arguments.
public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
