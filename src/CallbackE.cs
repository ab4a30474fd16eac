/*
 * Listeners of EventCenter events, by the values the event carries.
 */
public delegate void CallbackE();
public delegate void CallbackE<T>(T arg);
public delegate void CallbackE<T, U>(T arg1, U arg2);
