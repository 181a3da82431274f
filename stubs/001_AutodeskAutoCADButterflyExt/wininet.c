/* Stand-in for the four functions of the Windows internet library (wininet.dll) that part 001 imports,
   for Linux: connected means a network interface other than loopback is up; opening a URL means an
   HTTP server answers a GET on it. Only http:// URLs. Mono maps the DLL names to this library through
   Autodesk.AutoCAD.ButterflyExt.dll.config. */
#include <ifaddrs.h>
#include <net/if.h>
#include <netdb.h>
#include <stdlib.h>
#include <stdio.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

int InternetGetConnectedState(int *description, int reserved)
{
    struct ifaddrs *list, *entry;
    int connected = 0;
    *description = 0;
    if (getifaddrs(&list) != 0)
        return 0;
    for (entry = list; entry != NULL; entry = entry->ifa_next)
        if ((entry->ifa_flags & IFF_UP) && !(entry->ifa_flags & IFF_LOOPBACK))
            connected = 1;
    freeifaddrs(list);
    return connected;
}

void *InternetOpen(const char *agent, int accessType, const char *proxy, const char *proxyBypass, int flags)
{
    return malloc(1);
}

void *InternetOpenUrl(void *session, const char *url, const char *headers, int headersLength, unsigned flags, int context)
{
    char host[256], port[16] = "80", request[1024], reply[8];
    const char *path;
    struct addrinfo hints, *address;
    int fd, answered = 0;
    if (session == NULL || url == NULL || strncmp(url, "http://", 7) != 0)
        return NULL;
    url += 7;
    path = strchr(url, '/');
    if (path == NULL)
        path = url + strlen(url);
    snprintf(host, sizeof host, "%.*s", (int)(path - url), url);
    if (strchr(host, ':') != NULL) {
        snprintf(port, sizeof port, "%s", strchr(host, ':') + 1);
        *strchr(host, ':') = '\0';
    }
    memset(&hints, 0, sizeof hints);
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, port, &hints, &address) != 0)
        return NULL;
    fd = socket(address->ai_family, address->ai_socktype, address->ai_protocol);
    if (fd >= 0 && connect(fd, address->ai_addr, address->ai_addrlen) == 0) {
        snprintf(request, sizeof request, "GET %s HTTP/1.0\r\nHost: %s\r\n\r\n", *path ? path : "/", host);
        answered = send(fd, request, strlen(request), 0) > 0 && recv(fd, reply, 5, MSG_WAITALL) == 5 && memcmp(reply, "HTTP/", 5) == 0;
    }
    if (fd >= 0)
        close(fd);
    freeaddrinfo(address);
    return answered ? malloc(1) : NULL;
}

int InternetCloseHandle(void *handle)
{
    free(handle);
    return 1;
}
