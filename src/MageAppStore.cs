// App store of a platform build: std is the platform's own store.
public enum MageAppStore
{
	std,
	amazon
}
