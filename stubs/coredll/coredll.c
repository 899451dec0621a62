/*
 * Stand-in for the Windows CE kernel library Coredll.dll: just the three event calls that
 * UpdateEvents and GarminDevice make (CreateEvent, EventModify, WaitForMultipleObjects), on
 * POSIX threads, so the library runs under Mono on Linux. PelnoTia.GPSToolKit.dll.config maps
 * both spellings of the DLL's name to the libcoredll.so that the build makes from this file.
 */
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <errno.h>
#include <time.h>

#define EVENT_PULSE 1
#define EVENT_RESET 2
#define EVENT_SET 3
#define WAIT_OBJECT_0 0
#define WAIT_TIMEOUT 0x102
#define WAIT_FAILED -1
#define INFINITE -1

typedef struct event
{
	struct event *next;
	char *name;
	int manual_reset;
	int signaled;
	/* A pulse releases the threads waiting at that moment: they see the count move. An
	   auto-reset event lets only the first of them take it. */
	unsigned long pulses;
	unsigned long pulse_taken;
} event;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_cond_t changed = PTHREAD_COND_INITIALIZER;
static event *named_events;

void *CreateEvent(void *attributes, int manual_reset, int initial_state, const char *name)
{
	event *e;

	pthread_mutex_lock(&lock);
	/* Events with the same name are one event, as on Windows CE. */
	for (e = named_events; name && e; e = e->next)
	{
		if (strcmp(e->name, name) == 0)
		{
			pthread_mutex_unlock(&lock);
			return e;
		}
	}
	e = calloc(1, sizeof(event));
	e->manual_reset = manual_reset;
	e->signaled = initial_state;
	if (name)
	{
		e->name = strdup(name);
		e->next = named_events;
		named_events = e;
	}
	pthread_mutex_unlock(&lock);
	return e;
}

int EventModify(void *handle, unsigned int action)
{
	event *e = handle;

	if (!e)
		return 0;
	pthread_mutex_lock(&lock);
	if (action == EVENT_SET)
		e->signaled = 1;
	else if (action == EVENT_RESET)
		e->signaled = 0;
	else if (action == EVENT_PULSE)
	{
		e->pulses++;
		e->signaled = 0;
	}
	else
	{
		pthread_mutex_unlock(&lock);
		return 0;
	}
	pthread_cond_broadcast(&changed);
	pthread_mutex_unlock(&lock);
	return 1;
}

/* Whether e counts as signalled for a waiter that started when its pulse count was seen. */
static int is_signaled(event *e, unsigned long seen)
{
	return e->signaled || (e->pulses != seen && (e->manual_reset || e->pulse_taken != e->pulses));
}

/* An auto-reset event goes back to not signalled once a wait has taken it. */
static void take(event *e, unsigned long seen)
{
	if (e->signaled)
	{
		if (!e->manual_reset)
			e->signaled = 0;
	}
	else if (e->pulses != seen)
		e->pulse_taken = e->pulses;
}

int WaitForMultipleObjects(int count, void **handles, int wait_all, int timeout_ms)
{
	unsigned long seen[64];
	struct timespec deadline;
	int i, ready, result = WAIT_TIMEOUT;

	if (count < 1 || count > 64)
		return WAIT_FAILED;
	clock_gettime(CLOCK_REALTIME, &deadline);
	deadline.tv_sec += timeout_ms / 1000;
	deadline.tv_nsec += (long)(timeout_ms % 1000) * 1000000;
	if (deadline.tv_nsec >= 1000000000)
	{
		deadline.tv_sec++;
		deadline.tv_nsec -= 1000000000;
	}

	pthread_mutex_lock(&lock);
	for (i = 0; i < count; i++)
		seen[i] = ((event *)handles[i])->pulses;
	for (;;)
	{
		ready = 0;
		for (i = 0; i < count; i++)
		{
			if (is_signaled(handles[i], seen[i]))
			{
				ready++;
				if (!wait_all)
				{
					take(handles[i], seen[i]);
					result = WAIT_OBJECT_0 + i;
					break;
				}
			}
		}
		if (!wait_all && ready > 0)
			break;
		if (wait_all && ready == count)
		{
			for (i = 0; i < count; i++)
				take(handles[i], seen[i]);
			result = WAIT_OBJECT_0;
			break;
		}
		if (timeout_ms == INFINITE)
			pthread_cond_wait(&changed, &lock);
		else if (pthread_cond_timedwait(&changed, &lock, &deadline) == ETIMEDOUT)
			break;
	}
	pthread_mutex_unlock(&lock);
	return result;
}
