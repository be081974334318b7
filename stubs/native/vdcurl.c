/* Stands in for the TV platform: the TV's HTTP client library (libVDCurl.so.0), as far as its start and end go: the
   library is set up and released, and holds nothing. It gives no device identity (client, DUID, firmware, token), so
   a caller that asks for one fails as on a device without the library. */
void initialize_vdcurl(void) { }
void deinitialize_vdcurl(void) { }
