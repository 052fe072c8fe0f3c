/* Stand-in for winmm.dll's wave-out volume calls. The system mixer is a device: this keeps the
   level it was last set to, starting from a middle level. */
static unsigned int volume = 0x80008000;

int waveOutGetVolume(void *device, unsigned int *level)
{
    *level = volume;
    return 0;
}

int waveOutSetVolume(void *device, unsigned int level)
{
    volume = level;
    return 0;
}
