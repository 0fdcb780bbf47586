/*
 * Stand-in for the two device notification calls of user32 that SoundControls makes, which
 * Mono does not have. Registration hands back a handle that is never used to call back, as no
 * device arrives or leaves here. LANNONORSoundUI.dll.config maps user32 to this library.
 */
void *RegisterDeviceNotification(void *recipient, void *notificationFilter, int flags)
{
    static int handle;
    return &handle;
}

int UnregisterDeviceNotification(void *handle)
{
    return handle != 0;
}
