// Stands in for the Treasure Data SDK's error callback (the rest of the SDK is vendored in src).
public delegate void OnError(string errorCode, string errorMessage);
